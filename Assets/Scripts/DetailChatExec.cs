/*
 * Shows the chat log as one bar per stored chat entry in a draggable grid, scrolled so the last
 * bars are in view, with a list that grows and shrinks through a scale tween. Awake sets up
 * labels, the help book button and two focus controllers, and Start builds the bars and places the
 * panel. Clicks go from OnChildClick to a coroutine that ignores input while a child window or the
 * list animation is active. Focus moves between m_FocusCom (bars plus two buttons) and m_CatFocus
 * (the seven MsgCatChange objects), which is turned on and off as the list opens and closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** ランボタンにて出る詳細チャットウィンドウ */
public class DetailChatExec : UiPanelControl
{
    [SerializeField] private UILabel titleLabel;		// タイトルのラベル
    [SerializeField] private UILabel DispButtonLabel;	// HIDE/SHOWのラベル
    [SerializeField] private UILabel CloseButtonLabel;	// CLOSEのラベル

    [SerializeField] private TweenScale m_TweenScale;
    [SerializeField] private UIGrid m_Grid;
    [SerializeField] private UIDraggablePanel parentDraggablePanel;	// ログが表示されているパネル
	[SerializeField] private GameObject DispButtonObj;					// HIDE/SHOWボタンのオブジェクト

    private IChatWindow m_chatWindowExec;
	private List<GameObject> m_barList;
	private bool m_dispListOpenFlag;					// リスト状態がopenかのフラグ．true:open false:close
	private GameObject m_barPrefab;						// ログバーのプレファブ

    [SerializeField] private GameObject m_helpBookButton;

    /// <summary>
    /// Layout constants: the panel and clip defaults are shifted in steps of BAR_SIZE for each bar
    /// beyond DISP_BAR_MAX.
    /// </summary>
    readonly private Vector3 DEFAULT_PANEL_POS = new Vector3(-15, 50, 0);
    readonly private Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0, 0, 600, 450);
	readonly private int BAR_SIZE = 90;
	readonly private int DISP_BAR_MAX = 5;
    /// <summary>
    /// Number of bars at the front of barFocusList; stays -1 until GetFocusObjList first runs.
    /// </summary>
    private int bar_list_count = -1;
    /// <summary>
    /// Lets OnEnable skip the first enable, which comes right after Awake and before Start has
    /// built any bars.
    /// </summary>
    bool firstEnableFlag;
    public static DetailChatExec m_instance;

    private UIFocusableComponent m_FocusCom;
    private UIFocusableComponent m_CatFocus;
    private List<GameObject> barFocusList;

    /// <summary>
    /// While true, OnClickTask drops every click; set during the list animation and while a help or
    /// menu window replaces this one.
    /// </summary>
    private bool isOpenChildWindow { get; set; }

	/** 初期化処理 */
	protected override void Awake()
    {
        base.Awake();
		m_instance = this;
        m_chatWindowExec = Chat.ChatWindow;

        m_barPrefab = (GameObject)Resources.Load("UI/Prefab/preCommonUI");
        m_barList = new List<GameObject>();

        // The true argument also collects labels on inactive objects, so labels in the collapsed
        // list are included.
        Chat.SetLabelButtonList(m_TweenScale.GetComponentsInChildren<UILabel>(true));
        titleLabel.text = StringTable.GetStringTable(StringTable.TableData._55); // タイトルの文字

        DispButtonLabel.text = StringTable.GetStringTable(StringTable.TableData._75); // ボタンの文字
        CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData._34);

        // The help book button stays visible only when a HelpBookExec invite entry exists, is
        // enabled and its help_book_id is found in helpBookData.
        var elem = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.HelpBookExec);
        if (elem.HasValue)
        {
            var contentInviteElement = elem.Value;
            if (contentInviteElement.isEnable)
            {
                helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(elem.Value.help_book_id);
            }
        }
        if (helpBookElement == null)
        {
            m_helpBookButton.SetActive(false);
        }

        UIManager.MainUIVisible = false; // メインUIを非表示

        // Runs before Start, so the first focus list holds only the two buttons; CreateLogBar
        // replaces the parts once bars exist. It also creates m_CatFocus, which the list methods
        // use.
        SetFocus();
    }

	/** 初期化処理 */
	private void Start()
    {
		DispButtonReset();
        CreateLogBar(); // ログバーを生成
        var max_count = Mathf.Max(0, m_barList.Count - DISP_BAR_MAX);
        // Scroll the panel so the newest bars are in view: each bar beyond the five visible ones
        // lifts the panel by 90 units. With 8 bars, max_count is 3 and y becomes 50 + 270 = 320.
        // With five bars or fewer, max_count is zero and the panel stays at its default position.
        parentDraggablePanel.transform.localPosition = new Vector3(DEFAULT_PANEL_POS.x, DEFAULT_PANEL_POS.y + max_count * BAR_SIZE, 0);
        if (m_barList.Count > DISP_BAR_MAX)
        {
            // The clip range is moved down by the same amount the panel was lifted, so the visible
            // window stays on screen. With 8 bars the clip y is 0 - 270 = -270. This only happens
            // past five bars, so a short list keeps the default clip and the default position.
            parentDraggablePanel.panel.clipRange = new Vector4(DEFAULT_PANEL_CLIPRANGE.x, DEFAULT_PANEL_CLIPRANGE.y - max_count * BAR_SIZE,
                DEFAULT_PANEL_CLIPRANGE.z, DEFAULT_PANEL_CLIPRANGE.w);
        }
	}

    private void OnEnable()
    {
        // Later enables come from child windows reactivating this object, and the grid is laid out
        // again then.
        if(!firstEnableFlag)
        {
            firstEnableFlag = true;
            return;
        }

        if (m_barList.Count > 0)
        {
            m_Grid.Reposition();
        }
    }

    /** 閉じるボタンが押された */
    private void Delete()
    {
		// The main UI hidden in Awake is shown again before the window is destroyed.
		UIManager.MainUIVisible = true;			// メインUIを表示
		Destroy(this.gameObject);
    }

	/** ダイヤログの表示/非表示の初期化状態に戻す */
	private void DispButtonReset()
	{
		// Only an open list needs its children hidden, its tween stopped and its focus controller
		// disabled.
		if(m_dispListOpenFlag == true)
		{
			DispButtonEnable(false);
			// ダイヤログ消去
			m_TweenScale.Reset(false);
			m_TweenScale.enabled = false;
			m_dispListOpenFlag = false;
			m_CatFocus.enabled = false;
		}

		// Sets the list root to zero height on y so it starts collapsed.
		m_TweenScale.scale = new Vector3(1.0f, 0.0f, 1.0f);
	}

    /**
	* 表示非表示ボタンの有効無効状態を切り替える
	* enable	有効にするかどうかのフラグ．true:有効 false:無効
	*/
    private void DispButtonEnable(bool enable)
    {
        // Only the direct children are switched; the tween root itself stays active so the tween
        // can still run on it.
        Transform rootTr = m_TweenScale.transform;
        int childCount = rootTr.childCount;
        for (int idx = 0; idx < childCount; ++idx)
        {
            Transform child = rootTr.GetChild(idx);
            GameObject childObject = child.gameObject;
            CommonUtilBase.SetActiveRecursively(childObject, enable);
        }
    }

	/** ダイヤログを出す */
	private void DispListOpen()
	{
		// Children are shown before Toggle starts the grow animation.
		DispButtonEnable(true);
        m_TweenScale.Toggle();
		m_dispListOpenFlag = true;
		m_CatFocus.enabled = true;
    }

	/** ダイヤログを消す */
	public void DispListClose()
	{
		// When the list root is inactive in the hierarchy, Toggle is skipped and only the flag and
		// category focus are cleared.
		if (m_TweenScale.gameObject.activeInHierarchy == false)
		{
			m_dispListOpenFlag = false;
			m_CatFocus.enabled = false;
			return;
		}
		m_TweenScale.Toggle();
		m_dispListOpenFlag = false;
		m_CatFocus.enabled = false;
    }

    /** リスト開くコルーチン */
	public IEnumerator DispListPopUp()
	{
		// The flag blocks other clicks and the collider stops repeated presses until the animation
		// has been handled.
		isOpenChildWindow = true;
        DispButtonObj.GetComponent<Collider>().enabled = false;
		if(m_dispListOpenFlag == true)
		{
			DispListClose();
			yield return null;
			DispButtonObj.GetComponent<Collider>().enabled = true;
			isOpenChildWindow = false;
			yield break;
		}

        DispListOpen();

		yield return null;
		// Waits for the scale tween to disable itself when it finishes, then hides the list
		// children if the list is no longer open. The loop ends early if the tween object has
		// been destroyed.
		while(m_TweenScale != null)
		{
			if(m_TweenScale.enabled == false)
			{
				if(m_dispListOpenFlag == false)
				{
					DispButtonEnable(false);
				}
				break;
			}
			yield return null;
		}

		DispButtonObj.GetComponent<Collider>().enabled = true;
		isOpenChildWindow = false;
	}

	/** ログバー生成 */
	private void CreateLogBar()
    {
        // Null results from CreatePreUI are skipped, so the bar count can be lower than the entry
        // count.
        foreach (var data in GameSystem.inst.chatDatas.displayDatas)
        {
            GameObject logBar = CommonApiBase.CreatePreUI(m_barPrefab, m_Grid.transform);
            if (logBar == null)
                continue;

            // Dragging a bar scrolls the parent panel instead of the bar.
            var daragPanel = logBar.AddComponent<UIDragPanelContents>();
            daragPanel.draggablePanel = parentDraggablePanel;
            var barControll = logBar.GetComponent<ChatLogBar>();
			// data.name is passed both as the shown name and as the origin name, with a fixed
			// colon string.
			barControll.SetData(data.name, data.message, data.chat_type.type, data.character_id, data.name, "かいわ＞：");
			// Links the bar back to this panel so its clicks reach OnChildClick, where the name
			// "ChatLogBar" selects ClickLogBar.
			logBar.AddComponent<UiComponentControl>().panelControll = this;
			m_barList.Add(logBar);
        }

        m_Grid.Reposition();
        // GetFocusObjList also refreshes bar_list_count and barFocusList before the item links are
        // built.
        m_FocusCom.SetParts(GetFocusObjList(), true);
        update_bar_focus_items_link();
	}

	/** ログバー削除 */
	private void DeleteBar()
	{
		if(m_barList != null)
		{
			for(int idx = 0; idx < m_barList.Count; ++idx)
			{
                // Destroy takes effect at the end of the frame, so each bar is deactivated first
                // to hide it at once.
                m_barList[idx].SetActive(false);
                Destroy(m_barList[idx]);
			}
			m_barList.Clear();
		}
	}

	/**
	 * ログバー作成
	 * in_name	ネーム
	 * in_message 発言内容
	 */
	public void AddCreateBar(string in_name, string in_message, ChatType in_chatType, int in_charNo, string originName, string colon)
	{
		// The panel position and clip range are not changed here, unlike in Start and RecreateBar.
		GameObject newObj = CommonApiBase.CreatePreUI(m_barPrefab, m_Grid.transform);
		if(newObj != null)
		{
			UIDragPanelContents daragPanel = newObj.AddComponent<UIDragPanelContents>();
            daragPanel.draggablePanel = parentDraggablePanel;
            ChatLogBar newBar = newObj.GetComponent<ChatLogBar>();
			newBar.SetData(in_name, in_message, in_chatType, in_charNo, originName, colon);
			newObj.AddComponent<UiComponentControl>().panelControll = this;
			m_barList.Add(newObj);
			m_Grid.Reposition();
		}

        // Passes false where CreateLogBar passes true.
        if(m_FocusCom != null)
        {
            m_FocusCom.SetParts(GetFocusObjList(), false);
        }
    }

	/** ログバー再構築 */
	public void RecreateBar()
	{
        DeleteBar();
        CreateLogBar();

		// 再生成となるため、draggablePanelに制御をされず最新状態にならないため、
		// 座標とクリッピングはログ数に合わせて設定し直す
		if(m_barList.Count > DISP_BAR_MAX)
		{
            // With 7 bars max_count is 2, so the panel y is 50 + 180 = 230 and the clip y is 0 -
            // 180 = -180.
            var max_count = m_barList.Count - DISP_BAR_MAX;
            parentDraggablePanel.transform.localPosition = new Vector3(DEFAULT_PANEL_POS.x, DEFAULT_PANEL_POS.y + max_count * BAR_SIZE, 0);
            parentDraggablePanel.panel.clipRange = new Vector4(DEFAULT_PANEL_CLIPRANGE.x, DEFAULT_PANEL_CLIPRANGE.y - max_count * BAR_SIZE,
                DEFAULT_PANEL_CLIPRANGE.z, DEFAULT_PANEL_CLIPRANGE.w);
            return;
        }
        // Five bars or fewer use the default position and clip range.
        parentDraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
        parentDraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
    }

	/** 子要素のボタンが押された */
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}
	private IEnumerator OnClickTask(GameObject component)
	{
		// A click during an animation or while a child window is open is dropped, not queued.
		if (isOpenChildWindow)
			yield break;

        // Dispatch is by GameObject name; any other name does nothing.
        switch (component.name)
        {
            case "b_btn_portal_n":
                Delete();
                break;
            case "but_lc_btn":
                // Waiting on the popup keeps this task alive until the list animation has
                // finished.
                yield return DispListPopUp();
                break;
            case "ChatLogBar":
                ClickLogBar(component);
                break;
            case "HelpBookButton":
                OnClickHelpBook();
                break;
        }
    }

    private HelpBookElement helpBookElement;
    private void OnClickHelpBook()
    {
        if (helpBookElement != null)
        {
            // This window is hidden while help content is shown; the callback reactivates it and
            // unblocks clicks.
            isOpenChildWindow = true;
            gameObject.SetActive(false);
            HelpContentExec.Create(res =>
            {
                gameObject.SetActive(true);
                isOpenChildWindow = false;
            }, helpBookElement);
        }
    }

    /** ログバー押下 */
    private void ClickLogBar(GameObject component)
    {
        ChatLogBar logBar = component.GetComponent<ChatLogBar>();
        // No menu opens for character number 0, for the local player's own lines, or for names
        // containing either of the two checked strings.
        if (logBar.CharNo == 0)
        {
            return;
        }

        // 自分の発言
        if (logBar.CharNo == PlayerController.inst.fieldPlayer.playerNo)
        {
            return;
        }

        if (logBar.CharName.Contains("全体"))
        {
            return;
        }
        else if(logBar.CharName.Contains("時刻"))
        {
            return;
        }

        GameObject menuObj = CommonApiBase.CreateUi("preUIChatLogMenu", "ChatLogMenu");
        ChatLogMenuWindow menu = menuObj.GetComponent<ChatLogMenuWindow>();

        // The callback restores this window and collapses the list with DispButtonReset.
        menu.Init(logBar.CharNo, logBar.CharName, logBar.Msg, ()=> {
            gameObject.SetActive(true);
            isOpenChildWindow = false;
            DispButtonReset();
        });
        // Deactivated after Init, so the menu gets its data while this window is still active.
        gameObject.SetActive(false);
        isOpenChildWindow = true;
    }

    public override void OnBackKey()
    {
        Delete();
    }

    private void SetFocus()
    {
        // The list is built while m_barList is still empty, so bar_list_count becomes 0 here.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.GROUP, this.gameObject);
        // Submitting on the list button hands input to the category focus as well.
        m_FocusCom.onSubmitKeyAction = (focusedObject) =>
        {
            if (focusedObject != null && focusedObject.name == "but_lc_btn")
            {
                m_CatFocus.enabled = true;
            }
        };
        m_FocusCom.disableDefaultLRMove = true;
        // Returns true when there are no bars or the object's index is at or past the bar count.
        // With 3 bars the list is bar0, bar1, bar2, DispButtonObj, close button, so index 3 and 4
        // return true and index 1 returns false.
        m_FocusCom.defaultMoveIgnoreCond = (_selobj) =>
        {
            if (bar_list_count <= 0)
            {
                return true;
            }
            return bar_list_count <= barFocusList.IndexOf(_selobj);
        };
        m_FocusCom.SetCancelButtonChange(CloseButtonLabel.transform.parent.gameObject);

        m_CatFocus = UIFocusableComponent.CreateAndSetFocus(GetCatFocusObjList(), UIFocusableComponent.OperationMode.GROUP, this.gameObject);
        // Cancel inside the list disables category focus and runs DispListPopUp, which closes the
        // open list.
        m_CatFocus.onCancelKeyAction = () =>
        {
            m_CatFocus.enabled = false;
            StartCoroutine(DispListPopUp());
        };
        m_CatFocus.disableDefaultLRMove = true;
    }
    
    /// <summary>
    /// Rebuilds the explicit links between the display button, the close button, the first bar and
    /// the last bar; with no bars both bar entries are null.
    /// </summary>
    private void update_bar_focus_items_link()
    {
        GameObject lOld = null;
        GameObject lLast = null;
        if (null != m_barList){
            if(m_barList.Count > 0){
                lOld = m_barList[0];
                lLast = m_barList[m_barList.Count - 1];
            }
        }
        m_FocusCom.ResetItemLinkElem();
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
            DispButtonObj, lLast, lOld,
            CloseButtonLabel.transform.parent.gameObject, null
        ));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
            CloseButtonLabel.transform.parent.gameObject, lLast, lOld,
            null, DispButtonObj
        ));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
            lOld, CloseButtonLabel.transform.parent.gameObject, null, null, null
        ));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(
            lLast, null, CloseButtonLabel.transform.parent.gameObject, null, null
        ));
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> result = new List<GameObject>();
        foreach (var bar in m_barList)
        {
            result.Add(bar);
        }
        // Recorded before the two buttons are added, so an index below this count always marks a
        // bar.
        bar_list_count = result.Count;
        result.Add(DispButtonObj);
        result.Add(CloseButtonLabel.transform.parent.gameObject);
        // Shared with defaultMoveIgnoreCond, which looks up indexes in this same list.
        barFocusList = result;
        return result;
    }

    private GameObject[] GetCatFocusObjList()
    {
        // Each name must be a direct child of this window, because .gameObject is read on every
        // Find result.
        GameObject[] result = new GameObject[] 
        {
            transform.Find("MsgCatChange_L").gameObject,
            transform.Find("MsgCatChange_S").gameObject,
            transform.Find("MsgCatChange_G").gameObject,
            transform.Find("MsgCatChange_Help").gameObject,
            transform.Find("MsgCatChange_Info").gameObject,
            transform.Find("MsgCatChange_Pt").gameObject,
            transform.Find("MsgCatChange_PrivSend").gameObject
        };

        return result;
    }
}
