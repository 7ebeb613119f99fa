/*
 * Shows a paged list of bag items as selectable bars, with a status tab that shows the item's
 * description and a preview tab that shows it on the player's avatar. Init stores the result
 * callback and the item list, then InitTask waits for item data to load, builds the weapon and
 * clothing lookup tables, creates the bars and registers them for focus. Page changes run
 * UpdateBar and then DefaultSelect, and a bar click runs ClickBar, which sets the highlight,
 * enables the preview button and starts the description request. OK and Back both end in
 * m_ReturnFunc, with true or false as the first argument. GetItemUniInfo must run before
 * UpdateBar, because UpdateBar reads the lookup tables by key without checking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 倉庫とバッグの選択ウィンドウ用クラス
/// </summary>
public class ItemSelectWithPreviewWindow : UiPanelControl 
{
    // barのスプライト
    private const string NON_SELECT_SPRITE = "windowFrameBlack";
	private const string SELECT_SPRITE = "windowFrameWhite";
	private const string DARK_SPRITE = "windowFrameBlack";
    // barの最大数
    private const int MAX_BAR_COUNT = 10;
    // カメラの高さ（？）
    private const int CAM_HEIGHT = 460;             

    // バーの色
    readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
    /// <summary>
    /// Green at an alpha of 80 out of 255, used for the active tab background.
    /// </summary>
    readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);

    [SerializeField] GameObject        m_PrevRoot                           ;
    [SerializeField] GameObject        m_DetailRoot                         ;
    [SerializeField] UISprite          m_PreviewButtonBack                  ;
    [SerializeField] UISprite          m_DetailButtonBack                   ;
    [SerializeField] UILabel           m_PreviewButtonLabel                 ;
    [SerializeField] UILabel           m_DetailButtonLabel                  ;
    [SerializeField] AvatarPreview     m_AvatarPreview                      ;
    [SerializeField] Camera            m_PrevCamera                         ;
    [SerializeField] UISprite          m_PrevBack                           ;
    [SerializeField] UILabel           m_LeftTitleLabel                     ;
    [SerializeField] UILabel           m_RightTitleLabel                    ;
    [SerializeField] UILabel           m_BackButtonLabel                    ;
    [SerializeField] UILabel           m_OKButtonLabel                      ;
    [SerializeField] BarPageControl    m_BarPageCtrl                        ;
    [SerializeField] ScrollBarPanel    m_ScrollBarPanel                     ;
    [SerializeField] ItemDescPanel    m_ItemDescPanel                       ;
    [SerializeField] DispItemBarBase   m_DispItemBarBase                    ;   
    [SerializeField] UILabel           m_MsgLabel                           ;   // ランチャー用追加)

    /// <summary>
    /// Keyed by itemUniqueNo, so that each unique weapon in the list has one entry. Awake replaces
    /// any serialized content with a new empty dictionary.
    /// </summary>
    [SerializeField] CompactDictionary<long, ItemInfoWeaponResponsePacket>    m_WepUniDict;       // 見た目専用武器
    CompactDictionary<long, ItemInfoClothingResponsePacket>  m_ClothUniDict;     // 見た目専用着せ替え服

    List<InventoryListResponsePacket.Bag>                    m_DispItemList;     // バッグ情報
    List<ItemBarBase>                                        m_BarList;          // バー情報

    ItemBarBase                        m_NowSelectBar;                    // 選択中バー
    System.Action<bool, InventoryListResponsePacket.Bag>     m_ReturnFunc;      // OKボタンを押したときの処理
    bool                               m_isBackKey;                       // バックキーをを使えるフラグ
	UIFocusableComponent               m_FocusCom;                        // フォーカス設定
    // 外部アクセス用
    public string MsgText 
    {
        set 
        {
            // The label starts hidden in Awake, so setting any text also makes it visible.
            m_MsgLabel.enabled = true;
            m_MsgLabel.text    = value;
        }
    }
    /// <summary>
    /// CurrentPage, SelectBarCnt and PrevScrollValue line up with the page, count and scrollValue
    /// parameters of SelectPrevBar.
    /// </summary>
    public int CurrentPage { get { return m_BarPageCtrl.NowPage;}}
    public int SelectBarCnt { get; private set; }
    public float PrevScrollValue { get; private set; } 
    //--------------------------------------
    // public
    //--------------------------------------
    // Awake
    protected override void Awake()
    {
        base.Awake();

        // バーが押された時の挙動
        m_WepUniDict        = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
        m_ClothUniDict      = new CompactDictionary<long, ItemInfoClothingResponsePacket>();
      
        // Every page change refills the bars and selects the first one, so the selection always
        // moves to the top of the new page.
        m_BarPageCtrl.UpdateFunc      = (int page) => {UpdateBar(); DefaultSelect();};

        m_PreviewButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SELECT_ITEM_PREVIEW); //"プレビュー"
        m_DetailButtonLabel.text  = StringTable.GetStringTable(StringTable.TableData.SELECT_ITEM_STATUS); //"ステ"

        m_DispItemList = new List<InventoryListResponsePacket.Bag>();
        m_BarList      = new List<ItemBarBase>();
        m_isBackKey    = true;
        m_MsgLabel.text = string.Empty;
        m_MsgLabel.enabled = false;
        // 初期状態でステを使う
        m_PrevRoot.SetActive(false);
        m_DetailRoot.SetActive(true);
        // At this point m_BarList is still empty, so focus starts with the buttons alone. InitTask
        // adds the bars with SetParts after CreateBar has filled the list.
        SetFocus();
    }

    public static ItemSelectWithPreviewWindow Create(System.Action<bool, InventoryListResponsePacket.Bag> func, List<InventoryListResponsePacket.Bag> dispItemList, string title, string backBtnLabel, string okBtnLabel)
    {
		ItemSelectWithPreviewWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ItemSelectWithPreviewWindow").GetComponent<ItemSelectWithPreviewWindow>();
        window.Init(func, dispItemList, title, backBtnLabel, okBtnLabel);
        return window;
    }

    // ランチャー用追加
    public static ItemSelectWithPreviewWindow Create()
    {
		ItemSelectWithPreviewWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ItemSelectWithPreviewWindow").GetComponent<ItemSelectWithPreviewWindow>();
		// Unlike the other Create, this does not call Init. The window has no callback or items
		// until the caller calls Init.
		CommonApiBase.AddDeleteUIObject(window.gameObject);
		return window;
    }

    public virtual void Init(System.Action<bool, InventoryListResponsePacket.Bag> func, List<InventoryListResponsePacket.Bag> dispItemList, string title, string backBtnLabel, string okBtnLabel)
    {
        m_ReturnFunc      = func;
        m_DispItemList    = dispItemList;
        m_LeftTitleLabel.text  = title;
        m_BackButtonLabel.text = backBtnLabel;
        m_OKButtonLabel.text   = okBtnLabel;
         // Labels and the callback are set at once, but bars are built only after the coroutine's
         // item data load has finished.
         StartCoroutine(InitTask());
    }

    protected virtual IEnumerator InitTask()
    {
        // 通信アニメーションを出す
        CommonUtilBase.CreateConnectDialog();
        // バックボタンを押させない
        m_isBackKey = false;
        m_BarPageCtrl.NowPage = 1;
        m_BarPageCtrl.MaxPage = 1;
        // Nothing below runs until the item data is loaded, because GetItemUniInfo and UpdateBar
        // look up every item in itemData.
        yield return StartCoroutine(GlobalResources.GLOBAL_RESOURCES.itemData.WaitLoadItemInfo());
        GetItemUniInfo();
        CreateBar();

         // バックボタン押されてもいい
        m_isBackKey = true;
        // 通信アニメーションを切る
        CommonUtilBase.DeleteConnectDialog();
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    // @@ 2014/07/15 アバター着せ替え機能追加
    private void Start()
    {
        // アバターをペアレント
        m_AvatarPreview.transform.parent = m_PrevRoot.transform;
        m_AvatarPreview.ResetRootPos();
              
        // モデルの位置を初期化
        m_AvatarPreview.ResetModelTransform();
        
        m_AvatarPreview.ResetPreviewCamera();
        // The camera sits 0.7 units up and 2 units back from the preview root. ClickPreview sets
        // the same position again.
        m_PrevCamera.transform.localPosition = new Vector3(0.0f, 0.7f, -2f);
        CommonUtil.SetPreviewCameraSetting(m_PrevCamera, m_PrevBack.transform.localPosition, m_PrevBack.transform.localScale);
    }

    protected virtual void GetItemUniInfo()
    {
        m_WepUniDict.Clear();
        m_ClothUniDict.Clear();
        // Builds one packet per unique number for the same kinds that UpdateBar checks: kind 2
        // goes to the weapon table, and kind 3 goes to the clothing table unless its subkind is 4
        // or 42. A second item with the same itemUniqueNo is skipped.
        foreach (InventoryListResponsePacket.Bag item in m_DispItemList)
        {
            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
            // もし登録されてないカテゴリーだったら追加する
            if (element.itemKind == 2)
            {
                if (!m_WepUniDict.ContainsKey(item.itemUniqueNo))
                {
                    m_WepUniDict.Add(item.itemUniqueNo, CommonUtil.GetDisguiseWeaponUniquePacket(item));
                }
            }
            else if (element.itemKind == 3 && element.itemsubKind != 4 && element.itemsubKind != 42)
            {
                if (!m_ClothUniDict.ContainsKey(item.itemUniqueNo))
			    {
				    m_ClothUniDict.Add(item.itemUniqueNo, CommonUtil.GetDisguiseClothUniquePacket(item));
			    }
            }
        }
    }

    // バー作成部分
    protected virtual void CreateBar()
    {
        m_ScrollBarPanel.AllBarDestroy();
        // Always makes MAX_BAR_COUNT bars, whatever the item count, and reuses them on every page.
        // Only the finished list is kept.
        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>((ItemBarBase bar, int idx) =>
        {
        }, (List<ItemBarBase> list) =>
        {
            m_BarList = list;
        }, MAX_BAR_COUNT, ItemBarBase.ResPath, this);

        // MaxPage is worked out from the item count at 10 items per page.
        m_BarPageCtrl.CalcMaxPage(m_DispItemList.Count, MAX_BAR_COUNT);
        UpdateBar();
        DefaultSelect();
    }



	/// <summary>
  	/// 現在のページのバー表示を更新する
    /// </summary>
    protected virtual void UpdateBar()
    {
        int setCount = 0;

        // バーの順番 = リストの順番
        setCount = m_BarPageCtrl.NowPageAsIdx * MAX_BAR_COUNT;
        
        foreach (ItemBarBase bar in m_BarList)
        {
            if (setCount < m_DispItemList.Count)
            {
                bar.gameObject.SetActive(true);
				bar.ChangeNormalColor();
				bar.NormalMode();
                // A bar shows an item only when its index is within the list. Each bar is set back
                // to normal colour and mode first, so no highlight carries over from the previous
                // page.
                bar.SetItem(m_DispItemList[setCount]);

                ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_DispItemList[setCount].itemNo);
                if (element.itemKind == 2)
                {
                    // Weapons get the unique packet made in GetItemUniInfo. Kind 3 items other
                    // than subkinds 4 and 42 get clothing data the same way.
                    bar.SetWeaponUniqueInfo(m_DispItemList[setCount], m_WepUniDict[m_DispItemList[setCount].itemUniqueNo]);
                }
				else if (element.itemKind == 3 && element.itemsubKind != 4 && element.itemsubKind != 42)
				{
					bar.SetClothUniqueInfo(m_DispItemList[setCount], m_ClothUniDict[m_DispItemList[setCount].itemUniqueNo]);
				}
            }
            else
            {
                bar.gameObject.SetActive(false);
            }

            ++setCount;
        }

        // 下部
        m_ScrollBarPanel.ScrollReset(false);
    }

    private void DefaultSelect()
    {
        // With an empty list no bar is clicked, and only the preview button is turned off.
        if (m_DispItemList.Count > 0)
        {
            m_ItemDescPanel.DescText = string.Empty;
            // The title is first set to the "no item" text. ClickBar then replaces it, because
            // UpdateBar has already filled bar 0 with the first item of the page.
            m_BarList[0].gameObject.SetActive(true);
            m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.SELECT_ITEM_NO_ITEM); //"何も持っていない"
            ClickBar(m_BarList[0].gameObject);
        }
        // @@ 2014/07/22 アバター着替え機能追加
        else
        {
            PrevButtonOnOff(false);
        }
    }

    /// <summary>
    /// バーを選択された時
    /// </summary>
    public void SelectPrevBar(int page, int count, float scrollValue)
    {
        // True when the saved slot lies past the end of the list. The selection then moves to the
        // last item: with 23 items, (23 + 9) % 10 = 2, which is bar 2 on the last page.
        if((m_DispItemList.Count <= ((page - 1) * MAX_BAR_COUNT) + count))
        {
            // 選択していたアイテムが無くなった場合は最後のアイテムを選ぶ
            count = (m_DispItemList.Count + MAX_BAR_COUNT - 1) % MAX_BAR_COUNT;
            page = m_BarPageCtrl.MaxPage;
            scrollValue = 1f;
        }

        // Out-of-range values leave the window unchanged.
        if (page <= 0 || count >= MAX_BAR_COUNT || count < 0)
        {
            return;
        }

        // With 23 items the last page holds 3. A count below m_ScrollBarPanel.BarRaito puts the
        // scroll position back to 0.
        float lastPageCount = m_DispItemList.Count % MAX_BAR_COUNT;
        if (lastPageCount > 0 && lastPageCount < m_ScrollBarPanel.BarRaito)
        {
            scrollValue = 0.0f;
        }

        m_BarPageCtrl.NowPage = page;
        UpdateBar();

        m_ScrollBarPanel.ScrollBar.scrollValue = scrollValue;
        // The scroll value is set after UpdateBar, because UpdateBar resets the scroll.
        ClickBar(m_BarList[count].gameObject);
    }

    public override void OnChildClick(GameObject component)
    {
        string compName = component.name;

        // Sends each click to a handler by the name of the clicked GameObject. A child whose name
        // matches none of them is ignored.
        if (compName == Module.gwm<string>(107892755U))
        {
            ClickOK();
        }
        else if (compName == Module.gwp<string>(2964420067U))
        {
            ClickBack();
        }
        else if (compName == Module.gwp<string>(363298944U))
        {
            ClickPreview();
        }
        else if (compName == Module.gwo<string>(1239098009U))
        {
            ClickDetail();
        }
        else
        {
			if (compName == Module.gwo<string>(740867058U))
			{
				ClickBar(component);
			}
        }
    }

    public override void OnBackKey()
    {
        if (m_isBackKey)
        {
            ClickBack();
        }
    }

    /// <summary>
    ///  OKボタンを押したとき
    /// </summary>
    protected virtual void ClickOK()
    {
        if (m_NowSelectBar == null)
        {
            return;
        }
        // @@ 2014/07/23 アバター統合に伴いスクロールバーの値を保存
        PrevScrollValue = m_ScrollBarPanel.ScrollBar.scrollValue;
        m_ReturnFunc(true, m_NowSelectBar.ItemInfo);
    }

    /// <summary>
    ///  戻るボタンを押したとき
    /// </summary>
    protected virtual void ClickBack()
    {
        // Back also passes the current bar's item, or the default value when no bar is selected.
        m_ReturnFunc(false, m_NowSelectBar != null ? m_NowSelectBar.ItemInfo : default(InventoryListResponsePacket.Bag));
    }

    /// <summary>
    /// バーを押したとき
    /// </summary>
    /// <param name="component">Component.</param>
    protected virtual void ClickBar(GameObject component)
    {
        // 中身を入れる
        ItemBarBase bar = component.GetComponent<ItemBarBase>();
        // 空のバーは選択しない
        if (bar.IsNoneBar)
        {
            // A click on an empty bar keeps the current selection and tab.
            return;
        }
        // バー情報で同じ物を検索するのは面倒だが、致し方ない
        SelectBarCnt = m_BarList.FindIndex((it) => {
            return it.ItemInfo.itemUniqueNo == bar.ItemInfo.itemUniqueNo ;
        });
        // The previous bar's highlight is cleared before the new bar is coloured. When the same bar
        // is clicked twice it keeps its selected colour.
        if (m_NowSelectBar != null)
        {
            m_NowSelectBar.ChangeNormalColor();
        }
        bar.ChangeSelectColor();

        m_NowSelectBar = bar;

        ItemElement element  = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.ItemInfo.itemNo);
        
        // Kinds 2, 6 and 7 enable the preview. Kind 3 enables it unless the subkind is 4, and
        // every other kind disables it. PrevButtonOnOff can still turn it off because of gender.
        switch (element.itemKind)
        {
			// 装備品の場合
			case 2:
            case 6:
            case 7:
                PrevButtonOnOff(true);
                break;
            case 3:
                PrevButtonOnOff(false);
				if (element.itemsubKind != 4)
				{
					PrevButtonOnOff(true);
				}
                break;
            // 装備品以外
            case 4:
            case 5:
            default:
                PrevButtonOnOff(false);
                break;
        }

        // @@ 2014/07/22 アバター着替え機能追加
        if (element.itemsubKind == 42)
        {
            // Any running avatar preview is ended when an item of subkind 42 is selected.
            m_AvatarPreview.PreviewEnd();
        }

        SetDesc();
    }

    /// <summary>
    /// 説明文のセット
    /// </summary>
    protected virtual void SetDesc()
    {
		// The item's numbers are copied now. The callback runs later, and by then m_NowSelectBar
		// may point to another bar.
		long itemUniqueNo = m_NowSelectBar.ItemInfo.itemUniqueNo;
		int itemNo = m_NowSelectBar.ItemInfo.itemNo;
		// Each new selection switches back to the status tab.
		ClickDetail();
        StartCoroutine(ItemDescription.SetDescription(m_NowSelectBar.ItemInfo, 0, (info) =>
		{
			// Results for a bar that is no longer selected are dropped. This stops a slow reply
			// from overwriting the text of a newer selection.
			if (itemUniqueNo == m_NowSelectBar.ItemInfo.itemUniqueNo)
			{
				ItemElement element  = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
				m_DispItemBarBase.SetItemDescInfo(info, element);
                m_RightTitleLabel.text = info.name;
                m_ItemDescPanel.DescText = info.desc;
			}
		}));
    }
    /// <summary>
    /// プレビューボタンを押したとき
    /// </summary>
    void ClickPreview()
    {
        m_PreviewButtonBack.spriteName     = SELECT_SPRITE;
        m_PreviewButtonBack.color          = SELECT_COLOR;
        m_PrevRoot.SetActive(true);

        // @@ 2014/07/15 アバター着せ替え機能修正
        // プレビューのスタート
        ItemElement element  = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.ItemInfo.itemNo);
        m_AvatarPreview.PreviewStart(element);

        m_AvatarPreview.ResetPreviewCamera();
        m_PrevCamera.transform.localPosition = new Vector3(0.0f, 0.7f, -2f);
        // Unlike Start, the camera setting here adds the avatar parent's local position to the
        // background position.
        CommonUtil.SetPreviewCameraSetting(m_PrevCamera, m_AvatarPreview.transform.parent.localPosition + m_PrevBack.transform.localPosition, m_PrevBack.transform.localScale);

        m_AvatarPreview.transform.parent = m_PrevRoot.transform;
        m_AvatarPreview.ResetRootPos();

        // モデルの位置を初期化
        m_AvatarPreview.ResetModelTransform();

        m_DetailButtonBack.spriteName = DARK_SPRITE;
        m_DetailButtonBack.color = NON_SELECT_COLOR;
        // The two tabs exclude each other: opening the preview dims the status button and hides
        // the detail root. ClickDetail does the reverse.
        m_DetailRoot.SetActive(false);
    }

    /// <summary>
    /// ステータスボタンを押したとき
    /// </summary>
    void ClickDetail()
    {
        m_PreviewButtonBack.spriteName     = DARK_SPRITE;
        m_PreviewButtonBack.color          = NON_SELECT_COLOR;

        m_DetailButtonBack.spriteName       = SELECT_SPRITE;
        m_DetailButtonBack.color            = SELECT_COLOR;
        m_DetailRoot.SetActive(true);

        m_PrevRoot.SetActive(false);
    }

    /// <summary>
    /// プレビューボタンの状態を変更
    /// </summary>
    private void PrevButtonOnOff(bool isVisible)
    {
        // Read even when no bar is selected. The gender check below is skipped in that case.
        int avatarSex = NetManager.inst.mainPlayer.FieldPlayerCtrl.GetAvatar.sex_no;
        if (m_NowSelectBar != null)
        {
            ItemElement element  = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.ItemInfo.itemNo);

            // 男女は見れないように
            if (element.gender != 0 && element.gender != avatarSex)
            {
                isVisible = false;
            }
        }

        if(isVisible)
        {
            m_PreviewButtonBack.spriteName = SELECT_SPRITE;
            m_PreviewButtonBack.color      = NON_SELECT_COLOR;
            m_PreviewButtonLabel.color     = Color.white;

            // The collider decides whether the button can be clicked. Turning it off also stops
            // ClickPreview from running with no preview available.
            m_PreviewButtonBack.GetComponent<Collider>().enabled = true;

        }
        else
        {
            m_PreviewButtonBack.spriteName = DARK_SPRITE;
            m_PreviewButtonBack.color      = Color.gray;
            m_PreviewButtonLabel.color     = Color.gray;

            m_PreviewButtonBack.GetComponent<Collider>().enabled = false;
        }
    }

    // 削除するときにプレビューを削除
    void OnDestroy()
    {
        // Ends the avatar preview when the window is destroyed, so it does not outlive the window.
        m_AvatarPreview.PreviewEnd();
    }

    void SetFocus()
    {
        // Focus moves vertically, in the order given by GetFocusObjList.
        m_FocusCom   = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, this.gameObject);
    }

	private List<GameObject> GetFocusObjList()
	{
		// The order gives the focus path: bars, page controls, Back, status, preview, the
		// description panel's parts, then OK. Each button is taken as its label's parent object.
		List<GameObject> gameObjList = new List<GameObject>();

		foreach (ItemBarBase bar in m_BarList)
		{
			gameObjList.Add(bar.gameObject);
		}
        gameObjList.AddRange(m_BarPageCtrl.GetFocusObjList());
		gameObjList.Add(m_BackButtonLabel.transform.parent.gameObject);
		gameObjList.Add(m_DetailButtonLabel.transform.parent.gameObject);
		gameObjList.Add(m_PreviewButtonLabel.transform.parent.gameObject);
        gameObjList.AddRange(m_ItemDescPanel.GetFocusObjList());
		gameObjList.Add(m_OKButtonLabel.transform.parent.gameObject);

		return gameObjList;
	}
}
