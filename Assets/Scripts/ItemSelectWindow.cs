/*
 * Shows a paged list of inventory bags in a window, lets the user pick one, and reports the pick
 * through a callback. A Create overload builds the prefab, and Init or InitMsgWnd stores the list,
 * labels and callback, then runs InitTask. InitTask builds per-item weapon and clothing lookup
 * tables, creates a fixed pool of bars and computes the page count. Every page change reruns
 * UpdateBar, which fills the pool from that page's slice of the list, hides spare bars, marks
 * equipped items and selects the first bar, which in turn fills the description panel through
 * SetDesc. Clicks are routed by object name: back and OK call the return callback with false or
 * true, and anything else counts as a bar click.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
#region define
using System;
using UnityEngine; 
#endregion // define

public class ItemSelectWindow : UiPanelControl
{
	#region define
    /// <summary>
    /// Bars per page and also the size of the bar pool; page index 2 starts at list position 20.
    /// </summary>
    protected const int MAX_BAR_COUNT = 10; 
	#endregion // define

	#region define
	#endregion // define
		
	#region SerializeField

    [SerializeField]
    protected UILabel m_LeftTitleLabel = null;

    [SerializeField]
    protected UILabel m_RightTitleLabel = null;

    [SerializeField]
    protected UILabel m_BackButtonLabel = null;

    [SerializeField]
    protected UILabel m_OKButtonLabel = null;

    [SerializeField]
    protected BarPageControl m_BarPageCtrl = null;

    [SerializeField]
    protected ScrollBarPanel m_ScrollBarPanel = null;

    [SerializeField]
    protected ItemDescPanel m_ItemDescPanel = null;

    [SerializeField]
    protected DispItemBarBase m_DispItemBarBase = null;

    [SerializeField]
    protected UILabel m_LeftMsgLabel = null;

    [SerializeField]
    protected UILabel m_RightMsgLabel = null;
	#endregion // SerializeField
	
	#region public

    /// <summary>
    /// true処理, false処理, キャンセル(閉じる)
    /// </summary>
    public System.Action<bool, InventoryListResponsePacket.Bag> RetAction
    {
        set
        {
            // Replaces the callback stored by Init, so it must be set after Init to take effect.
            m_ReturnFunc = value;
        }
    }

    /// <summary>
    /// BarがClickされた時の処理
    /// </summary>
    public System.Action<GameObject> BarClickFunc
    {
        set
        {
            // Replaces the default highlight-and-describe handler that Awake installs.
            m_BarClickFunc = value;
        }
    }
	#endregion // public
	
	#region protected
    /// <summary>
    /// Keyed by itemUniqueNo and filled only by GetItemUniInfo; UpdateBar indexes it directly for
    /// every kind-2 item it shows, so each such item on the list needs an entry.
    /// </summary>
    protected CompactDictionary<long, ItemInfoWeaponResponsePacket> m_WepUniDict;
    protected CompactDictionary<long, ItemInfoClothingResponsePacket> m_ClothUniDict;
    /// <summary>
    /// Init stores the caller's list reference here, replacing the empty list made in Awake.
    /// </summary>
    protected List<InventoryListResponsePacket.Bag> m_DispItemList;
    /// <summary>
    /// Pool of bar components created once by CreateBar; the same objects are refilled on every
    /// page change.
    /// </summary>
    protected List<ItemBarBase> m_BarList;
    /// <summary>
    /// Highlighted bar, null until a page with at least one item has been shown; OK and back read
    /// its ItemInfo.
    /// </summary>
    protected ItemBarBase m_NowSelectBar;
    protected System.Action<bool, InventoryListResponsePacket.Bag> m_ReturnFunc;
    /// <summary>
    /// Gates the hardware back key; InitTask turns it off while building the list.
    /// </summary>
    protected bool m_isBackKey;
    protected System.Action<GameObject> m_BarClickFunc;
	#endregion // protected

    //---------------------------------------------------
    // private
    //---------------------------------------------------

    private EquipListResponsePacket m_EqListPacket;
    /// <summary>
    /// Created in Awake; InitTask gives it the full object list once the bars exist.
    /// </summary>
    private UIFocusableComponent m_FocusCom;

    protected override void Awake()
    {
        // Empty collections are made before SetFocus so GetFocusObjList can walk m_BarList before
        // any bar exists.
        base.Awake();

        m_DispItemList = new List<InventoryListResponsePacket.Bag>();
        m_BarList = new List<ItemBarBase>();
        m_WepUniDict = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
        m_ClothUniDict = new CompactDictionary<long, ItemInfoClothingResponsePacket>();

        // ページ変化時の処理
    	m_BarPageCtrl.UpdateFunc = (page) =>
        {
            // Any page change refills the pool for the new page.
            UpdateBar();
        };

        // バーがクリックされた時の処理
        m_BarClickFunc = (barObject) =>
        {
            // 選択していたものを戻す
            m_NowSelectBar.ChangeNormalColor();
            // 今選択したものを保存
            var bar = barObject.GetComponent<ItemBarBase>();
            // The previous bar is reset to normal color before the new one is stored, so only one
            // bar is highlighted.
            bar.ChangeSelectColor();
            m_NowSelectBar = bar;

            SetDesc();
        };

        // At this point m_BarList is empty, so focus covers only paging, back, description and OK
        // until InitTask resets the parts.
        SetFocus();
        

        m_isBackKey = true;
    }

    /// <summary>
    /// ウィンドウを生成して初期化する
    /// </summary>
    public static ItemSelectWindow Create(
	                                      System.Action<bool, InventoryListResponsePacket.Bag> func,
                                          List<InventoryListResponsePacket.Bag> dispItemList,
	                                      EquipListResponsePacket eqListPacket,
	                                      string title, string backBtnLabel, string okBtnLabel)
    {
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, 
                                         "Prefab/ItemSelectWindow/ItemSelectWindow_Tuning").GetComponent<ItemSelectWindow>();
        // Init starts InitTask, so the window is filled before Create returns.
        window.Init(func, dispItemList, eqListPacket, title, backBtnLabel, okBtnLabel);

        return window;
    }

    /// <summary>
    /// ウィンドウを生成する
    /// </summary>
    public static ItemSelectWindow Create()
    {
        // No Init here; the caller must call Init or InitMsgWnd to fill the window.
        return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, 
                                         "Prefab/ItemSelectWindow/ItemSelectWindow").GetComponent<ItemSelectWindow>();
    }

    /// <summary>
    /// メッセージ付きウィンドウを生成する
    /// </summary>
    public static ItemSelectWindow CreateMsgWnd()
    {
        // Message prefab variant; pair it with InitMsgWnd so the message labels get text.
        return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, 
                                         "Prefab/ItemSelectWindow/ItemSelectMessageWindow").GetComponent<ItemSelectWindow>();
    }

    public virtual void Init(System.Action<bool, InventoryListResponsePacket.Bag> func,
                             List<InventoryListResponsePacket.Bag> dispItemList,
                             EquipListResponsePacket eqListPacket,
	                         string title, string backBtnLabel, string okBtnLabel)
    {
        m_ReturnFunc = func;
        m_DispItemList = dispItemList;
        m_LeftTitleLabel.text = title;
        m_BackButtonLabel.text = backBtnLabel;
        m_OKButtonLabel.text = okBtnLabel;
        m_EqListPacket = eqListPacket;

        StartCoroutine(InitTask());
    }

    /// <summary>
    /// Unlike Init, no equipment packet is taken, so m_EqListPacket stays as it was and, on a fresh
    /// window, no E marks appear.
    /// </summary>
    public virtual void InitMsgWnd(System.Action<bool, InventoryListResponsePacket.Bag> func,
                                   List<InventoryListResponsePacket.Bag> dispItemList,
                                   string title, string backBtnLabel, string okBtnLabel,
                                   string leftMsg, string rightMsg)
    {
        m_ReturnFunc = func;
        m_DispItemList = dispItemList;
        m_LeftTitleLabel.text = title;
        m_BackButtonLabel.text = backBtnLabel;
        m_OKButtonLabel.text = okBtnLabel;

        // Message labels are optional in the prefab and are skipped when not assigned.
        if (m_LeftMsgLabel != null)
        {
            m_LeftMsgLabel.text = leftMsg;
        }

        if (m_RightMsgLabel != null)
        {
            m_RightMsgLabel.text = rightMsg;
        }

        StartCoroutine(InitTask());
    }

	#region protected
    /// <summary>
    /// Init時の処理
    /// </summary>
    protected virtual IEnumerator InitTask()
    {
        // ロード画面表示
        CommonUtilBase.CreateConnectDialog();

        // ページを初期化しておく
        m_BarPageCtrl.NowPage = 1;
        // Both pages are reset before CreateBar recomputes the maximum from the new list.
        m_BarPageCtrl.MaxPage = 1;

        m_isBackKey = false;


        // ユニーク情報をここで取得
        GetItemUniInfo();
      
        // バーを生成
        CreateBar();

        m_isBackKey = true;

        // ロード画面非表示
        CommonUtilBase.DeleteConnectDialog();

        // Re-registers focus targets now that the bars exist, replacing the set built in Awake.
        m_FocusCom.SetParts(GetFocusObjList(), true);

        // With no earlier yield, StartCoroutine runs this whole body at once inside Init.
        yield break;
    }

    /// <summary>
    /// ユニーク情報を生成します。
    /// </summary>
    protected virtual void GetItemUniInfo()
    {
        // Tables are emptied first so a rerun holds only the current list's items.
        m_WepUniDict.Clear();
        m_ClothUniDict.Clear();
        foreach(InventoryListResponsePacket.Bag p in m_DispItemList)
        {
            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(p.itemNo);

            // The kind and sub-kind tests here must stay identical to those in UpdateBar, since
            // UpdateBar looks items up by the same rule.
            if (element.itemKind == 2)
            {
                // 武器
                m_WepUniDict.Add(p.itemUniqueNo, CommonUtil.GetDisguiseWeaponUniquePacket(p));
            }
            else if (element.itemKind == 3 &&
                     element.itemsubKind != 4 &&
                     element.itemsubKind != 42)
            {
                // 衣装
                m_ClothUniDict.Add(p.itemUniqueNo, CommonUtil.GetDisguiseClothUniquePacket(p));
            }
        }
    }

    /// <summary>
    /// バーの生成
    /// </summary>
    protected virtual void CreateBar()
    {
        // まずは全てリリース
        m_ScrollBarPanel.AllBarDestroy();

        // バーを生成する
        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>((bar, idx) =>
        {

        }
        ,
        (bars) =>
        {
            // The created bars become the pool that UpdateBar and GetFocusObjList walk.
            m_BarList = bars;
        }
        ,MAX_BAR_COUNT, ItemBarBase.ResPath, this);

        // Page count comes from the item count and MAX_BAR_COUNT bars per page.
        m_BarPageCtrl.CalcMaxPage(m_DispItemList.Count, MAX_BAR_COUNT);

        UpdateBar();
    }

    /// <summary>
    /// バーの更新(1バー分)
    /// </summary>
    protected virtual void UpdateBar()
    {
        // 設定するためのデータを選択
        int dispListidx = 0;
        // 現在のページ数を掛けて、バーの生成数を掛けて
        // それをプラスすれば、やりたかった部分が出てくる
        dispListidx = m_BarPageCtrl.NowPageAsIdx * MAX_BAR_COUNT;
        // Walks the pool with a running list index: on page index 1 with 13 items, bars 0 to 2
        // show items 10 to 12 and bars 3 to 9 are hidden.
        foreach (var bar in m_BarList)
        {
            if (dispListidx < m_DispItemList.Count)
            {   

                ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_DispItemList[dispListidx].itemNo);

                // 表示
                bar.gameObject.SetActive(true);

                // アイテム情報のセット
                bar.SetItem(m_DispItemList[dispListidx]);

                if (element.itemKind == 2)
                {
                    // 武器
                    bar.SetWeaponUniqueInfo(m_DispItemList[dispListidx], m_WepUniDict[m_DispItemList[dispListidx].itemUniqueNo]);
                }
                else if (element.itemKind == 3 &&
                         element.itemsubKind != 4 &&
                         element.itemsubKind != 42)
                {
                    // 衣装
                    bar.SetClothUniqueInfo(m_DispItemList[dispListidx], m_ClothUniDict[m_DispItemList[dispListidx].itemUniqueNo]);
                }

                // Stays -1, meaning not equipped, when there is no equipment packet.
                int index = -1;

                // 装着中表示を出すか
                if (m_EqListPacket != null)
                {
                    // 武装欄
                    index = Array.FindIndex(m_EqListPacket.inEquipItemList, uniqueNo => uniqueNo == m_DispItemList[dispListidx].itemUniqueNo);
                    // The second list is searched only when the unique number is not in the first.
                    if(index < 0)
                    {
                        // 格納欄
                        index = Array.FindIndex(m_EqListPacket.avatarItemList, uniqueNo => uniqueNo == m_DispItemList[dispListidx].itemUniqueNo);
                    }
                }

                // Emark表示非表示
                bar.Emark.enabled = (index >= 0);

                // Every shown bar is reset to normal color; the first one is re-highlighted below.
                bar.ChangeNormalColor();
            }
            else
            {
                // 表示するデータがないバーは非表示
                bar.gameObject.SetActive(false);
            }

            // Advances for hidden bars too, keeping bar position and list position in step.
            dispListidx++;

        }   // end foreach();

        // 全体のスクロールを非アクティブ
        m_ScrollBarPanel.ScrollReset(false);

        // 最初のバー選択
        if (m_BarList[0].gameObject.activeSelf)
        {
            // Each page change selects its first bar, so the previous selection is dropped on
            // paging.
            m_BarList[0].ChangeSelectColor();
            m_NowSelectBar = m_BarList[0];
            SetDesc();
        }
    }

    /// <summary>
    /// 子がクリックされた時
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // Routing compares names only; any child whose name matches neither button label nor the
        // page control is treated as a bar.
        string objName = component.name;

        if (objName == m_BackButtonLabel.name)
        {
            // 戻るボタン
            ClickBack();
        }
        else if (objName == m_OKButtonLabel.name)
        {
            // OKボタン
            ClickOK();
        }
        else if (objName == m_BarPageCtrl.gameObject.name)
        {
            // ページ変更
            // 処理いらない
        }
        else
        {
            // バー選択
            ClickBar(component);
        }
    }

    /// <summary>
    /// バックボタンを使用する場合このメソッドを使用
    /// </summary>
    public override void OnBackKey()
    {
        if (m_isBackKey)
        {
            // Back key acts exactly like the back button once initialization has finished.
            ClickBack();
        }
    }

    /// <summary>
    /// OKをクリックした時の処理
    /// </summary>
    protected virtual void ClickOK()
    {
        if (m_NowSelectBar == null)
        {
            // OK does nothing until some bar is selected.
            return;
        }
        m_ReturnFunc(true, m_NowSelectBar.ItemInfo);
    }

    /// <summary>
    /// 戻るボタンをクリックした時の処理
    /// </summary>
    protected virtual void ClickBack()
    {
        // Cancel still passes the currently selected item, or the default value when no bar is
        // selected, so callers must check the bool rather than the item.
        m_ReturnFunc(false, m_NowSelectBar != null ? m_NowSelectBar.ItemInfo : default(InventoryListResponsePacket.Bag));
    }

    /// <summary>
    /// バーをクリックした時の処理
    /// </summary>
    /// <param name="component">Clicked bar.</param>
    protected virtual void ClickBar(GameObject component)
    {
        // Goes through the delegate so a handler set via BarClickFunc replaces the default.
        m_BarClickFunc(component);
    }

    /// <summary>
    /// アイテム説明を更新する
    /// </summary>
    protected virtual void SetDesc()
    {
        // アイテム情報の設定
        m_DispItemBarBase.SetItemInfo(m_NowSelectBar.ItemInfo);

        // 武器かつ、偽装済みの場合は、偽装してある方を出す
        if (m_WepUniDict.ContainsKey(m_NowSelectBar.ItemInfo.itemUniqueNo) == true)
        {
            // The stored packet is passed after SetItemInfo, so its data is applied last.
            m_DispItemBarBase.SetWeaponUniInfo(m_NowSelectBar.ItemInfo, m_WepUniDict[m_NowSelectBar.ItemInfo.itemUniqueNo]);
        }

        // 服装かつ、偽装済みの場合は、偽装してある方を出す
        if (m_ClothUniDict.ContainsKey(m_NowSelectBar.ItemInfo.itemUniqueNo) == true)
        {
            // Same for clothing; an item is in at most one table, so at most one of these branches
            // runs.
            m_DispItemBarBase.SetClothUniInfo(m_NowSelectBar.ItemInfo, m_ClothUniDict[m_NowSelectBar.ItemInfo.itemUniqueNo]);
        }

        // Name and text arrive through the callback, so the right title and description panel
        // update when the coroutine delivers them.
        StartCoroutine(ItemDescription.SetDescription(m_NowSelectBar.ItemInfo, 0,
            (desc) =>
        {
            m_RightTitleLabel.text = desc.name;

            m_ItemDescPanel.DescText = desc.desc;
        }));
    }

    /// <summary>
    /// フォーカス生成設定
    /// </summary>
    private void SetFocus()
    {
        // Bars and buttons are navigated in up-and-down mode on this window's object.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.UpAndDown, gameObject);
    }

    private List<GameObject> GetFocusObjList()
    {
        // Objects are added in the order bars, paging, back, description, OK, and this order is
        // what the focus component receives.
        List<GameObject> objList = new List<GameObject>();

        // バー達追加
        foreach (ItemBarBase bar in m_BarList)
        {
            objList.Add(bar.gameObject);
        }

        // ページング追加
        objList.AddRange(m_BarPageCtrl.GetFocusObjList());

        // 戻る追加
        objList.Add(m_BackButtonLabel.transform.parent.gameObject);

        // アイテム詳細追加
        objList.AddRange(m_ItemDescPanel.GetFocusObjList());

        // OK追加
        objList.Add(m_OKButtonLabel.transform.parent.gameObject);

        return objList;
    }
	#endregion // protected	
}
