/*
 * Lists collection-book items ten per page, shows each item's analysis percentage, and switches
 * the right side between a detail view and a 3D avatar preview of the selected item. Create builds
 * the panel, and either Init overload stores the item list and the previous menu before InitTask
 * builds the bars, applies the requested page and selects one bar. Clicks arrive through
 * OnChildClick by GameObject name. m_NowSelectBar is shared state that the analysis, bookmark,
 * preview and description steps all read, so UpdateBar must set it before any of them run. The
 * back key is blocked while bars are built and while the bookmark dialogs are open.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

// 冒険の書の登録アイテムのアイテム画面
public class CollectBookRegistItemMenu : UiPanelControl
{
	/// <summary>
	/// PlayerPrefs key under which ClickBookMark stores the chosen item number; public, so it can
	/// be reached outside this class.
	/// </summary>
	public const string BOOKMARK_ITEM_NO_KEY = "CollectBookBookMarkItemNo";
	
	/// <summary>
	/// NON_SELECT_SPRITE and DARK_SPRITE name the same sprite; the disabled look comes from the
	/// gray color set next to DARK_SPRITE.
	/// </summary>
	private const string NON_SELECT_SPRITE = "windowFrameBlack";
	private const string SELECT_SPRITE = "windowFrameWhite";
	private const string DARK_SPRITE = "windowFrameBlack";

	/// <summary>
	/// Page size: CreateBar makes exactly this many bars, and UpdateBar shows items from
	/// NowPageAsIdx * MAX_BAR_COUNT onward, so an idx passed to UpdateBar must lie between 0 and
	/// MAX_BAR_COUNT - 1.
	/// </summary>
	public const int MAX_BAR_COUNT = 10;		// バーの数	(必ず偶数に)

	private const int CAM_HEIGHT = 460;
	/// <summary>
	/// Analysis value that counts as complete. Any other value adds a suffix to the name and opens
	/// the not-completed view; for example, 40 shows as "name(40%)".
	/// </summary>
	private const int COMP_ANALYSIS_NUM = 100;

	private const float PAPER_BUTTON_CENTER_POSX = 275f;
    private readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
    /// <summary>
    /// Green tint with alpha 80, used for the active tab of the detail/preview pair.
    /// </summary>
    private readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);
	[SerializeField] private GameObject m_CompRoot; 		// 登録済みのルート	
	[SerializeField] private GameObject m_NonCompRoot; 		// 未登録登録のルート
	[SerializeField] private GameObject m_PrevRoot; 			// プレビューのルート
	[SerializeField] private GameObject m_DetailRoot; 		// アイテム詳細のルート

	[SerializeField] private UISprite m_PreviewButtonBack; 	// プレビューボタンの画像	
	[SerializeField] private UISprite m_DetailButtonBack; 	// 詳細ボタンの画像
	[SerializeField] private UILabel m_PreviewButtonLabel; 	// プレビューボタンの文字
	[SerializeField] private UILabel m_DetailButtonLabel; 	// 詳細ボタンの文字

	[SerializeField] private AvatarPreview m_AvatarPreview; 		// アバタープレビュー
	[SerializeField] private Camera m_PrevCamera; 			// プレビューのカメラ
	[SerializeField] private UISprite m_PrevBack; 			// プレビュー時の画像

	[SerializeField] private UILabel m_BookMarkButtonLabel; 	// しおりボタンの文字

	[SerializeField] private ItemDescPanel m_ItemDescPanel; 	// アイテムの詳細パネル
	[SerializeField] private DispItemBarBase m_DispItemBarBase; 	// アイテムバー
	[SerializeField] private UILabel m_AnalysisButtonLabel; 	// 解析するボタンの文字
	[SerializeField] private UILabel m_DescLabel;	 	// 説明書きの文字
	[SerializeField] private UILabel m_AnalysisLabel;	 	// 解析するとを切り替えたときに表示される文字
	[SerializeField] private UISprite m_AnalysisButtonSprite;	// 解析するボタンのスプライト
	[SerializeField] private UILabel m_LeftTitleLabel; 		// 左上のタイトルの文字
	[SerializeField] private UILabel m_RightTitleLabel; 		// 右上のタイトルの文字
	[SerializeField] private UILabel m_BackButtonLabel; 		// 戻るボタンの文字

	[SerializeField] private BarPageControl m_BarPageCtrl; 	// バーページコントロール
	[SerializeField] private ScrollBarPanel m_ScrollBarPanel;	// スクロックバーパネル

	/// <summary>
	/// Init stores the caller's list reference itself, so later changes the caller makes to that
	/// list show up on the next UpdateBar.
	/// </summary>
	private List<CollectBookUI.CollectBookItemInfo> m_DispItemList; 	// 表示アイテム一覧 
    private List<ItemBarBase> m_BarList;					// UIで表示するバーのリスト
    /// <summary>
    /// ClickBar calls ChangeNormalColor on this before it replaces it, so UpdateBar and
    /// SetNoItemBar set it before ClickBar can run.
    /// </summary>
    private ItemBarBase m_NowSelectBar;					// 現在選択しているバー
	/// <summary>
	/// Set false for the whole of InitTask and while ClickBookMark's dialogs are open; OnBackKey
	/// checks it.
	/// </summary>
	private bool m_IsBackKey;							// バックキーが使用できるか
	private GameObject m_PreMenu;					// 一個前のメニュー
	private CollectBookMenuManager m_Mane;					// 冒険の書管理クラス
	private UIFocusableComponent m_FocusCom;			// フォーカスコンポーネント

	// 起動直後
    protected override void Awake()
    {
        base.Awake();
        m_Mane = CollectBookMenuManager.Inst;
        m_DispItemList = new List<CollectBookUI.CollectBookItemInfo>();
        m_BarList = new List<ItemBarBase>();
        // Any page change refills the bars and selects the first bar on the new page. The page
        // argument is ignored because UpdateBar reads the current page from m_BarPageCtrl.
        m_BarPageCtrl.UpdateFunc = page => UpdateBar(0);
        m_IsBackKey = true;
        m_PrevRoot.SetActive(false);
        m_DetailRoot.SetActive(true);
        // SetFocus runs while m_BarList is still empty, so the first focus list holds only the
        // buttons and panels; InitTask re-registers the parts once the bars exist.
        SetText();
        SetFocus();
    }

    private void SetText()
    {
        m_DetailButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1664);
        m_PreviewButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1665);
        m_BookMarkButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3641);
        m_AnalysisButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3642);
        m_DescLabel.text = StringTable.GetStringTable((StringTable.TableData)3658);
    }
    
    // UIを生成し子要素をセットする処理
    public static CollectBookRegistItemMenu Create()
    {
        CollectBookRegistItemMenu menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "CollectBookRegistItemMenu").GetComponent<CollectBookRegistItemMenu>();
        CommonApiBase.AddDeleteUIObject(menu.gameObject);
        return menu;
    }

    public void Init(GameObject preWindow, List<CollectBookUI.CollectBookItemInfo> dispItemList, string leftTitle)
    {
        m_IsBackKey = true;
        m_PreMenu = preWindow;
        m_DispItemList = dispItemList;
        m_BackButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1);
        m_LeftTitleLabel.text = leftTitle;
        // Starts on page 1 with the first bar selected.
        InitTask(1, 0);
    }

    /// <summary>
    /// Restores a given page and a bar position on that page; idx is a position within the page,
    /// not an index into the whole list.
    /// </summary>
    public void Init(GameObject preWindow, List<CollectBookUI.CollectBookItemInfo> dispItemList, string leftTitle, int page, int idx)
    {
        m_PreMenu = preWindow;
        m_DispItemList = dispItemList;
        m_BackButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1);
        m_LeftTitleLabel.text = leftTitle;
        InitTask(page, idx);
    }

    private void InitTask(int page, int idx)
    {
        CommonUtilBase.CreateConnectDialog();
        m_IsBackKey = false;
        // The page is reset to 1 of 1 before the bars are rebuilt. CreateBar's CalcMaxPage then
        // sets the real maximum from the item count, and only after that is the requested page
        // applied.
        m_BarPageCtrl.NowPage = 1;
        m_BarPageCtrl.MaxPage = 1;
        CreateBar();
        m_BarPageCtrl.NowPage = page;
        // Fills the bars for the page and selects bar idx, which also sets the right-hand title,
        // the views and the description.
        UpdateBar(idx);
        m_IsBackKey = true;
        CommonUtilBase.DeleteConnectDialog();
        if (m_Mane.IsUsePaperMode)
        {
            // Runs after UpdateBar, so it hides the bookmark button even if the first selection's
            // SetComp call had shown it.
            SetPaperUseMode();
        }
        // Re-registers the focus targets now that m_BarList holds the created bars.
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    private void SetPaperUseMode()
    {
        m_BookMarkButtonLabel.transform.parent.gameObject.SetActive(false);
    }

    private void Start()
    {
        // Attaches a UiComponentControl to each button's parent and points it at this panel;
        // OnChildClick then handles the clicks by object name.
        m_AnalysisButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_BookMarkButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_DetailButtonBack.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_PreviewButtonBack.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

        m_AvatarPreview.transform.parent = m_PrevRoot.transform;
        m_AvatarPreview.ResetRootPos();
        m_AvatarPreview.ResetModelTransform();
        m_AvatarPreview.ResetPreviewCamera();

        // Camera offset from the model used for item previews; ClickPreview applies the same
        // values after every PreviewStart.
        m_PrevCamera.transform.localPosition = new Vector3(0f, 0.7f, -2f);
        Vector3 parentPos = m_AvatarPreview.transform.parent.localPosition;
        Vector3 backPos = m_PrevBack.transform.localPosition;
        Vector3 backScale = m_PrevBack.transform.localScale;
        // Converts UI coordinates, which have their origin at the screen centre, into a 0 to 1
        // viewport rect, so the camera draws only over m_PrevBack. For example, with UIRootWidth
        // 1280, parent x 0, back x 300 and scale x 400, x = (0 + 300 - 200 + 640) / 1280 ≈ 0.578
        // and width = 400 / 1280 = 0.3125.
        float x = (parentPos.x + backPos.x - backScale.x / 2f + GameSystemBase.UIRootWidth / 2f) / GameSystemBase.UIRootWidth;
        float width = backScale.x / GameSystemBase.UIRootWidth;
        float y = (parentPos.y + backPos.y - backScale.y / 2f + GameSystemBase.UIRootHeight / 2f) / GameSystemBase.UIRootHeight;
        float height = backScale.y / GameSystemBase.UIRootHeight;
        m_PrevCamera.rect = new Rect(x, y, width, height);
    }

    protected virtual void CreateBar()
    {
        // Destroys the old bars and creates MAX_BAR_COUNT new ones; the second callback stores the
        // created list in m_BarList, and the per-bar callback does nothing.
        m_ScrollBarPanel.AllBarDestroy();
        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>(
            (bar, idx) => { },
            bars => { m_BarList = bars; },
            MAX_BAR_COUNT, ItemBarBase.ResPath, this);
        // The page count depends only on the number of items and the page size.
        m_BarPageCtrl.CalcMaxPage(m_DispItemList.Count, MAX_BAR_COUNT);
    }
    
    // ページ単位のバー
    protected virtual void UpdateBar(int idx)
    {
        // Index of the first item on the current page; if NowPageAsIdx is 2, the bars show items
        // 20 to 29.
        int itemIdx = m_BarPageCtrl.NowPageAsIdx * MAX_BAR_COUNT;
        foreach (ItemBarBase bar in m_BarList)
        {
            // Bars past the end of the list are hidden. For example, 23 items on page index 2 show
            // bars 0 to 2 and hide bars 3 to 9.
            if (itemIdx >= m_DispItemList.Count)
            {
                bar.gameObject.SetActive(false);
            }
            else
            {
                bar.gameObject.SetActive(true);
                bar.NormalMode();
                // A Bag with only itemNo set is enough for the bar to show the item; the count and
                // parameter labels are then cleared because this list has no quantities.
                InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
                bag.itemNo = m_DispItemList[itemIdx].itemNo;
                bar.SetItem(bag);
                bar.ParamLabel.text = string.Empty;
                bar.ItemCountLabel.text = string.Empty;
                bar.ChangeNormalColor();
                CollectBookUI.CollectBookItemInfo info = m_DispItemList[itemIdx];
                int analysisNum = info.analysisVal;
                if (analysisNum != COMP_ANALYSIS_NUM)
                {
                    bar.NameLabel.text = bar.NameLabel.text + "(" + analysisNum + "%)";
                }
                // ExAttr1 carries the analysis value as text so that ClickBar can parse it back;
                // it is set on every active bar.
                bar.ExAttr1 = analysisNum.ToString();
            }
            itemIdx++;
        }

        // With no items, a placeholder bar is shown; otherwise bar idx is selected.
        if (m_DispItemList.Count == 0)
        {
            SetNoItemBar();
        }
        else
        {
            // Assigning m_NowSelectBar before ClickBar gives ClickBar's ChangeNormalColor a target
            // on the first load; ClickBar then selects the same bar again.
            m_BarList[idx].ChangeSelectColor();
            m_NowSelectBar = m_BarList[idx];
            ClickBar(m_BarList[idx].gameObject);
            // For completed items SetComp has already called SetDesc, so it runs twice; for items
            // still being analysed this is its only call.
            SetDesc();
        }
        m_ScrollBarPanel.ScrollReset(false);
    }

    // プレビューボタン系の項目がすべて無効
    private void SetNoItemBar()
    {
        m_CompRoot.SetActive(true);
        m_NonCompRoot.SetActive(false);
        // Bar 0 was hidden by the loop because the list is empty. It is shown again in no-item
        // mode and becomes the selection, so ClickBar returns early through IsNoneBar.
        m_BarList[0].gameObject.SetActive(true);
        m_NowSelectBar = m_BarList[0];
        m_BarList[0].NoItemMode();
        m_RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)206);
        m_ItemDescPanel.DescText = string.Empty;
        m_DispItemBarBase.ItemNone();
        // Turning off the collider makes the grayed preview button ignore clicks.
        m_PreviewButtonBack.transform.parent.GetComponent<Collider>().enabled = false;
        m_PreviewButtonBack.spriteName = DARK_SPRITE;
        m_PreviewButtonBack.color = Color.gray;
        m_PreviewButtonLabel.color = Color.gray;
        m_BookMarkButtonLabel.transform.parent.gameObject.SetActive(false);
    }
    
    // コールバックメソッド
    public override void OnChildClick(GameObject component)
    {
        // Dispatches on GameObject name, so these strings must match the names of the objects in
        // the prefab; every item bar shares the name "ItemBar", and other names are ignored.
        switch (component.name)
        {
            case "AnalysisButton":
                ClickAnalysis();
                break;
            case "BookMarkButton":
                // Runs as a coroutine because it waits on two modal windows.
                StartCoroutine(ClickBookMark());
                break;
            case "BackButton":
                ClickBack();
                break;
            case "ItemBar":
                ClickBar(component);
                break;
            case "PreviewButton":
                ClickPreview();
                break;
            case "DetailButton":
                ClickDetail();
                break;
        }
    }

    public override void OnBackKey()
    {
        // Ignored during InitTask and while the bookmark dialogs are open.
        if (m_IsBackKey)
        {
            ClickBack();
        }
    }

    private void ClickAnalysis()
    {
        // Collects every bag entry with the selected item number, which may be several, and hands
        // them to the manager's ItemRegistTask. The coroutine runs on the manager, so it is tied
        // to that object's lifetime, not to this panel's.
        List<InventoryListResponsePacket.Bag> registList = new List<InventoryListResponsePacket.Bag>();
        foreach (InventoryListResponsePacket.Bag bag in m_Mane.MyBagRegistItemList)
        {
            if (m_NowSelectBar.ItemInfo.itemNo == bag.itemNo)
            {
                registList.Add(bag);
            }
        }
        m_Mane.StartCoroutine(m_Mane.ItemRegistTask(registList));
    }

    private IEnumerator ClickBookMark()
    {
        bool result = false;
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.ItemInfo.itemNo);
        // The avatar model is hidden while the dialogs are up and shown again at the end, whatever
        // the answer.
        m_AvatarPreview.ModelDisp = false;
        m_IsBackKey = false;

        YesNoWindowWithFrame yesNoWindow = YesNoWindowWithFrame.Create(res => result = res);
        string msg = string.Format(StringTable.GetStringTable((StringTable.TableData)3656), item.jpName);
        yesNoWindow.SetMsgLabel(StringTable.GetStringTable((StringTable.TableData)3641), msg, StringTable.GetStringTable((StringTable.TableData)3657), string.Empty);
        yesNoWindow.SetButtonLabel(StringTable.GetStringTable((StringTable.TableData)3675), StringTable.GetStringTable((StringTable.TableData)2));
        yesNoWindow.SetModal();
        // Unity's == treats a destroyed object as null, so this waits until the yes/no window has
        // destroyed itself after an answer.
        while (yesNoWindow != null)
        {
            yield return null;
        }

        if (result)
        {
            // The bookmark is stored locally as the item number; 0 means "no bookmark".
            PlayerPrefs.SetInt(BOOKMARK_ITEM_NO_KEY, m_NowSelectBar.ItemInfo.itemNo);
            OKWindow okWindow = OKWindow.Create();
            string okMsg = string.Format(StringTable.GetStringTable((StringTable.TableData)3677), item.jpName);
            okWindow.SetText(StringTable.GetStringTable((StringTable.TableData)3641), okMsg);
            okWindow.SetButtonText(StringTable.GetStringTable((StringTable.TableData)10));
            okWindow.SetModal();
            // The OK window is waited on through activeSelf and then destroyed here, unlike the
            // yes/no window.
            while (okWindow.gameObject.activeSelf)
            {
                yield return null;
            }
            Destroy(okWindow.gameObject);
        }

        m_AvatarPreview.ModelDisp = true;
        m_IsBackKey = true;
    }

    private void ClickBack()
    {
        // The manager handles the return, given the menu that opened this one.
        m_Mane.BackFromRegistList(m_PreMenu);
    }

    private void ClickBar(GameObject component)
    {
        // Ends any running preview of the previous item before the selection changes.
        m_AvatarPreview.PreviewEnd();
        m_NowSelectBar.ChangeNormalColor();
        ItemBarBase bar = component.GetComponent<ItemBarBase>();
        bar.ChangeSelectColor();
        m_NowSelectBar = bar;
        if (bar.IsNoneBar)
        {
            return;
        }

        // Parses the value UpdateBar stored; int.Parse throws if ExAttr1 does not hold a number.
        int analysisNum = int.Parse(bar.ExAttr1);
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bar.ItemInfo.itemNo);
        // A complete item shows its plain name; 45 shows "name(45%)".
        if (analysisNum == COMP_ANALYSIS_NUM)
        {
            m_RightTitleLabel.text = item.jpName;
        }
        else
        {
            m_RightTitleLabel.text = item.jpName + "(" + analysisNum + "%)";
        }

        if (analysisNum == COMP_ANALYSIS_NUM)
        {
            SetComp();
        }
        else
        {
            SetNotComp(analysisNum);
        }
    }

    private void SetNotComp(int analysisNum)
    {
        m_CompRoot.SetActive(false);
        m_NonCompRoot.SetActive(true);
        // Fills the message with the analysis percentage.
        m_AnalysisLabel.text = string.Format(StringTable.GetStringTable((StringTable.TableData)3673), analysisNum);
        // Only the owner sees the analysis button; it is enabled only when the owner's bag holds
        // the selected item, and otherwise it is grayed out and its collider is turned off.
        if (m_Mane.IsOwn)
        {
            m_AnalysisButtonLabel.transform.parent.gameObject.SetActive(true);
            if (IsAnalysisButton())
            {
                m_AnalysisButtonSprite.transform.parent.GetComponent<Collider>().enabled = true;
                m_AnalysisButtonSprite.color = Color.white;
                m_AnalysisButtonLabel.color = Color.white;
            }
            else
            {
                m_AnalysisButtonSprite.transform.parent.GetComponent<Collider>().enabled = false;
                m_AnalysisButtonSprite.color = Color.gray;
                m_AnalysisButtonLabel.color = Color.gray;
            }
        }
        else
        {
            m_AnalysisButtonLabel.transform.parent.gameObject.SetActive(false);
        }
    }

    // 登録済みフラグが付いているか検索
    private bool IsAnalysisButton()
    {
        // Linear scan over the owner's bag list that stops at the first entry whose item number
        // matches.
        foreach (InventoryListResponsePacket.Bag bag in m_Mane.MyBagRegistItemList)
        {
            if (bag.itemNo == m_NowSelectBar.ItemInfo.itemNo)
            {
                return true;
            }
        }
        return false;
    }

    private void SetComp()
    {
        m_CompRoot.SetActive(true);
        m_NonCompRoot.SetActive(false);
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.ItemInfo.itemNo);
        // Preview is offered for item kinds 2, 6 and 7, and for kind 3 except sub-kinds 4 and 42;
        // all other kinds get a disabled preview button.
        switch (item.itemKind)
        {
            case 2:
            case 6:
            case 7:
                PrevButtonOnOff(true);
                break;
            case 3:
                if (item.itemsubKind == 4 || item.itemsubKind == 42)
                {
                    PrevButtonOnOff(false);
                }
                else
                {
                    PrevButtonOnOff(true);
                }
                break;
            default:
                PrevButtonOnOff(false);
                break;
        }

        // Bookmark button only for the owner, and never in paper use mode.
        if (m_Mane.IsOwn && !m_Mane.IsUsePaperMode)
        {
            m_BookMarkButtonLabel.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            m_BookMarkButtonLabel.transform.parent.gameObject.SetActive(false);
        }
        SetDesc();
    }

    private void SetDesc()
    {
        // Forces the detail tab, which also hides the preview root, before the selected item's
        // info and description are filled in.
        ClickDetail();
        m_DispItemBarBase.SetItemInfo(m_NowSelectBar.ItemInfo);
        m_DispItemBarBase.ItemCountLabel.text = string.Empty;
        m_DispItemBarBase.ParamLabel.text = string.Empty;
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.ItemInfo.itemNo);
        m_ItemDescPanel.DescText = item.jpDescription;
    }
    
    // プレビュー開始時
    private void ClickPreview()
    {
        m_PreviewButtonBack.spriteName = SELECT_SPRITE;
        m_PreviewButtonBack.color = SELECT_COLOR;
        m_DetailButtonBack.spriteName = NON_SELECT_SPRITE;
        m_DetailButtonBack.color = NON_SELECT_COLOR;
        m_DetailRoot.SetActive(false);
        m_PrevRoot.SetActive(true);

        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.ItemInfo.itemNo);
        // The preview starts before the model is reparented and reset; the viewport rect is then
        // recomputed as in Start so that it matches m_PrevBack.
        m_AvatarPreview.PreviewStart(item);
        m_AvatarPreview.transform.parent = m_PrevRoot.transform;
        m_AvatarPreview.ResetRootPos();
        m_AvatarPreview.ResetModelTransform();
        m_AvatarPreview.ResetPreviewCamera();

        m_PrevCamera.transform.localPosition = new Vector3(0f, 0.7f, -2f);
        Vector3 parentPos = m_AvatarPreview.transform.parent.localPosition;
        Vector3 backPos = m_PrevBack.transform.localPosition;
        Vector3 backScale = m_PrevBack.transform.localScale;
        float x = (parentPos.x + backPos.x - backScale.x / 2f + GameSystemBase.UIRootWidth / 2f) / GameSystemBase.UIRootWidth;
        float width = backScale.x / GameSystemBase.UIRootWidth;
        float y = (parentPos.y + backPos.y - backScale.y / 2f + GameSystemBase.UIRootHeight / 2f) / GameSystemBase.UIRootHeight;
        float height = backScale.y / GameSystemBase.UIRootHeight;
        m_PrevCamera.rect = new Rect(x, y, width, height);
    }
    
    // 詳細ボタン押下時
    private void ClickDetail()
    {
        m_PreviewButtonBack.spriteName = NON_SELECT_SPRITE;
        m_PreviewButtonBack.color = NON_SELECT_COLOR;
        m_DetailButtonBack.spriteName = SELECT_SPRITE;
        m_DetailButtonBack.color = SELECT_COLOR;
        m_DetailRoot.SetActive(true);
        m_PrevRoot.SetActive(false);
    }

    private void PrevButtonOnOff(bool isVisible)
    {
        // The preview button is enabled only for items whose gender is 0 or equals the main
        // player's avatar sex_no; hidden or ineligible items get the gray, collider-off state.
        int sexNo = NetManager.inst.mainPlayer.FieldPlayerCtrl.GetAvatar.sex_no;
        bool isEnable = false;
        if (isVisible)
        {
            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.ItemInfo.itemNo);
            isEnable = item.gender == 0 || item.gender == sexNo;
        }

        if (isEnable)
        {
            m_PreviewButtonBack.transform.parent.GetComponent<Collider>().enabled = true;
            m_PreviewButtonBack.spriteName = NON_SELECT_SPRITE;
            m_PreviewButtonBack.color = NON_SELECT_COLOR;
            m_PreviewButtonLabel.color = Color.white;
        }
        else
        {
            m_PreviewButtonBack.transform.parent.GetComponent<Collider>().enabled = false;
            m_PreviewButtonBack.spriteName = DARK_SPRITE;
            m_PreviewButtonBack.color = Color.gray;
            m_PreviewButtonLabel.color = Color.gray;
        }
    }

    /// <summary>
    /// Returns 0 when the manager has no entry for itemNo; otherwise returns that entry's analysis
    /// value.
    /// </summary>
    private int GetAnalysisNum(int itemNo)
    {
        CollectBookUI.CollectBookItemInfo? info = m_Mane.GetCollectBookItemFromAssortItemDic(itemNo);
        if (!info.HasValue)
        {
            return 0;
        }
        return info.Value.analysisVal;
    }
    
    // 破棄時
    private void OnDestroy()
    {
        // Ends the preview when the panel is destroyed, so the avatar preview does not keep
        // showing this panel's item.
        m_AvatarPreview.PreviewEnd();
    }
    
    // フォーカスを印
    private void SetFocus()
    {
        // Vertical focus navigation over the objects in the order GetFocusObjList returns them.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Vertical, gameObject);
    }

    private List<GameObject> GetFocusObjList()
    {
        // The order is the bars, the page controls, back, detail, preview, the description panel's
        // objects, bookmark and analysis; the focus component receives exactly this order.
        List<GameObject> focusObjs = new List<GameObject>();
        foreach (ItemBarBase bar in m_BarList)
        {
            focusObjs.Add(bar.gameObject);
        }
        focusObjs.AddRange(m_BarPageCtrl.GetFocusObjList());
        focusObjs.Add(m_BackButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_DetailButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_PreviewButtonLabel.transform.parent.gameObject);
        focusObjs.AddRange(m_ItemDescPanel.GetFocusObjList());
        focusObjs.Add(m_BookMarkButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_AnalysisButtonLabel.transform.parent.gameObject);
        return focusObjs;
    }
}
