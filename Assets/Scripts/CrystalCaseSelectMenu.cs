/*
 * Shows the crystal case as pages of item bars and sends the player's choice on to
 * CrystalCaseManager. InitInfo builds m_CrystalItemMetaList from up to three kinds of entry: an
 * optional empty CrystalItemInfo placeholder, the stored or filtered items, and an optional
 * ExpandInfo marker. PageUpdateTask then fetches unique info for the current page and turns each
 * entry into a bar tagged with CrystalItemInfoBar. Clicks go through OnChildClick to OnClickTask,
 * which tells buttons apart by GameObject name and bars by their tag. From there it either hands
 * the info to the Create callback and switches manager state, shows details, or runs the expansion
 * purchase. m_backEventSkip blocks the back key while async work or dialogs are open.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// 結晶化画面でのNPCモードメニュー
/// </summary>
public class CrystalCaseSelectMenu : UiPanelControl
{
    /// <summary>
    /// 拡張情報
    /// </summary>
	class ExpandInfo
    {
        /// <summary>
        /// 表示に何もしない
        /// </summary>
		public int dummy { get; set; }
    }

    /// <summary>
    /// 墓石表示画面の種別
    /// </summary>
    public enum MenuMode
    {
        Npc,
        Main,
        ItemUse,
    }

    [SerializeField]
    private UILabel m_leftTitleLabel;
    [SerializeField]
    private UILabel m_rightTitleLabel;
    [SerializeField]
    private UILabel m_closeButtonLabel;
    [SerializeField]
    private UILabel m_amountLabel;
    [SerializeField]
    private UILabel m_descMessageButtonLabel;
    [SerializeField]
    private ItemDescPanel m_itemDescPanel;
    [SerializeField]
    private ScrollBarPanel m_ScrollBarPanel;
    [SerializeField]
    private BarPageControl m_BarPageCtrl;
    [SerializeField]
    private UIButton m_descMessageButton;
    [SerializeField]
    private UITextButton m_detailButton;
    [SerializeField]
    private UITextButton m_synthesisButton;
    [SerializeField]
    private GameObject m_descMessageButton2;

    [SerializeField]
    private GameObject m_buttonMode1;
    [SerializeField]
    private GameObject m_buttonMode2;
    [SerializeField]
		private GameObject m_synthesisMode;
    [SerializeField]
		private GameObject m_detailMode;
    [SerializeField]
    private ItemBarBase m_itemBar;
    [SerializeField]
    private ItemDescPanel m_detailDescPanel;
    [SerializeField]
    private PullDownListButton m_PullDownListButton;
    /// <summary>
    /// Set at the end of PageUpdateTask and used up by the next Update, which scrolls the bar list
    /// back to the top.
    /// </summary>
    private bool m_scrollBarReset = false;
    /// <summary>
    /// While true, OnBackKey does nothing; it is raised around page rebuilds, the description
    /// window and the expansion purchase.
    /// </summary>
    private bool m_backEventSkip = false;
    /// <summary>
    /// Receives the chosen entry before the state moves to restore or crystallize selection; it is
    /// assigned only by Create.
    /// </summary>
    private Action<CrystalCaseManager.CrystalItemInfo> m_Result;
    private MenuMode m_MenuMode = MenuMode.Npc;
    /// <summary>
    /// Mixed list in display order: an optional empty CrystalItemInfo first, then items, then an
    /// optional ExpandInfo last.
    /// </summary>
    private List<object> m_CrystalItemMetaList = new List<object>();
    /// <summary>
    /// Filled by the bar-creation finish callbacks; used for focus targets, for recoloring on
    /// selection and to auto-select the first bar in Main mode.
    /// </summary>
    private List<ItemBarBase> m_BarList = new List<ItemBarBase>();
    private CrystalCaseManager.PullDownCategory m_NowCategory;
    /// <summary>
    /// Assigned only when the description window opens; while it refers to a window, OnClickTask
    /// ignores every click.
    /// </summary>
    private OkWindowExec m_okWindow;
    /// <summary>
    /// Holds the current focus component so SetFocus can destroy the previous one when it makes a
    /// new one.
    /// </summary>
    private UIFocusableComponent m_focusCom;
    private ItemSortFilterWindow.SortFilterSettings m_crystalSortFilterSettings;

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="in_result">設定結果</param>
    /// <returns></returns>
    public static CrystalCaseSelectMenu Create(Action<CrystalCaseManager.CrystalItemInfo> in_result)
    {
        // The result callback is assigned after the panel is created, so a menu built any other
        // way has no callback for the restore and crystallize paths.
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "CrystalCaseSelectMenu").GetComponent<CrystalCaseSelectMenu>();
        window.m_Result = in_result;
        return window;
    }

    /// <summary>
    /// 生成時の処理
    /// </summary>
    protected override void Awake()
    {
        // Runs base setup first, then fills the fixed labels and registers click routing.
        base.Awake();

        m_leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Item_Name_19);
        m_rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UseItemWindow_10);
        m_closeButtonLabel.text = StringTable.GetStringTable(0);
        m_detailButton.label_text = StringTable.GetStringTable(StringTable.TableData.Junk_10);
        m_synthesisButton.label_text = StringTable.GetStringTable(StringTable.TableData.Junk_11);
        m_amountLabel.text = string.Empty;
        m_descMessageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SoulGem00100001);
        // OnClickTask recognises the close button by comparing against this parent object's name,
        // so the routing component goes on the parent as well.
        m_closeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_descMessageButton.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_descMessageButton2.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_detailButton.SetPanelControl(this);
        m_synthesisButton.SetPanelControl(this);
        // The detail ItemBarBase starts in normal mode; OnClickTask resets it the same way before
        // showing a new item.
        m_itemBar.NormalMode();
        // ALL is the default category, which lists every item when the new sort/filter path is in
        // use.
        m_NowCategory = CrystalCaseManager.PullDownCategory.ALL;
        // The page control calls PageUpdate whenever the page changes, which rebuilds the bars for
        // that page.
        m_BarPageCtrl.UpdateFunc = PageUpdate;
        m_crystalSortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();
    }

    private void Start()
    {
        // The pull-down is filled only on the new sort/filter path, using CatNameDic values in the
        // dictionary's order; ChangeMenu maps a chosen label back to its key by value.
        if (CrystalCaseManager.inst.IsUseNewFilterSort == true)
        {
            var categoryNames = new List<string>();
            foreach (var catName in CrystalCaseManager.inst.CatNameDic.Values)
            {
                categoryNames.Add(catName);
            }
            m_PullDownListButton.Init(categoryNames, ChangeMenu);
            m_PullDownListButton.PermitSameSelect = true;
        }
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        // Consumes the flag once, so the scroll reset happens on the frame after the bars are
        // rebuilt.
        if (m_scrollBarReset == true)
        {
            m_scrollBarReset = false;
            m_ScrollBarPanel.ScrollBar.scrollValue = 0.0f;
            m_ScrollBarPanel.ScrollBar.ForceUpdate();
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="mode">モード</param>
    public IEnumerator InitInfo(MenuMode mode)
    {
        // The saved crystallize sort/filter settings are reloaded on every call. The pull-down
        // label shows them only while the SORT_FILTER category is chosen.
        if (CrystalCaseManager.inst.IsUseNewFilterSort)
        {
            m_crystalSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.CrystalCase_Crystallize);
            if (m_NowCategory == CrystalCaseManager.PullDownCategory.SORT_FILTER)
            {
                m_PullDownListButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(m_crystalSortFilterSettings);
            }
        }
        else if (m_PullDownListButton != null)
        {
            // Without the new sort/filter path the pull-down is destroyed; GetFocusObjList only
            // reads it when that path is on.
            UnityEngine.GameObject.Destroy(m_PullDownListButton.gameObject);
        }

        // Order matters: the next line reads m_buttonMode2.activeSelf, so button mode 1 is on
        // exactly when the mode is not Main.
        m_buttonMode2.SetActive(mode == MenuMode.Main);
        m_buttonMode1.SetActive(!m_buttonMode2.activeSelf);
        // Every rebuild returns to the synthesis pane, hiding the detail pane.
        m_synthesisMode.SetActive(true);
        m_detailMode.SetActive(false);

        m_MenuMode = mode;
        m_backEventSkip = true;
        // The summary text joins the total added status of crystal items with that of soul gems.
        m_itemDescPanel.DescText = CrystalCaseManager.inst.GetTotalAddStatusString();
        m_itemDescPanel.DescText += CrystalCaseManager.inst.GetSoulGemTotalAddStatusString();
        m_CrystalItemMetaList.Clear();
        // Outside Main, a free slot is shown as a leading placeholder. For example, 7 items with
        // capacity 10 add one empty entry, while 10 of 10 add none.
        if (m_MenuMode != MenuMode.Main)
        {
            if (CrystalCaseManager.inst.CrystalItemList.Length < CrystalCaseManager.inst.CrystalItemListCapacity)
            {
                m_CrystalItemMetaList.Add(new CrystalCaseManager.CrystalItemInfo());
            }
        }

        if (CrystalCaseManager.inst.IsUseNewFilterSort == false)
        {
            // The old path lists every stored item unfiltered and in stored order.
            m_CrystalItemMetaList.AddRange(CrystalCaseManager.inst.CrystalItemList);
        }
        else
        {
            // The category decides the filter: SORT_FILTER uses the saved settings, ALL turns
            // every filter on, WEAPON and ARMOR each turn on one flag. Any other category leaves
            // settings null, so no items are added.
            ItemSortFilterWindow.SortFilterSettings settings = null;
            if (m_NowCategory == CrystalCaseManager.PullDownCategory.SORT_FILTER)
            {
                settings = m_crystalSortFilterSettings;
            }
            else if (m_NowCategory == CrystalCaseManager.PullDownCategory.ALL)
            {
                settings = new ItemSortFilterWindow.SortFilterSettings();
                settings.SetFilterAllON();
            }
            else if (m_NowCategory == CrystalCaseManager.PullDownCategory.WEAPON)
            {
                settings = new ItemSortFilterWindow.SortFilterSettings();
                settings.SetFilterAllOFF();
                settings.WeaponFilterFlg = true;
            }
            else if (m_NowCategory == CrystalCaseManager.PullDownCategory.ARMOR)
            {
                settings = new ItemSortFilterWindow.SortFilterSettings();
                settings.SetFilterAllOFF();
                settings.ClothFilterFlg = true;
            }

            if (settings != null)
            {
                var filteredItems = CrystalCaseManager.inst.CreateCrystalItemFilterList(settings);
                m_CrystalItemMetaList.AddRange(filteredItems);
            }
        }

        // Except in ItemUse, an expand entry is appended last while the capacity is still below
        // the extension limit from CrystalCaseUtil.
        if (m_MenuMode != MenuMode.ItemUse)
        {
            if (CrystalCaseManager.inst.CrystalItemListCapacity < CrystalCaseUtil.GetCrystalCaseLimitExtend())
            {
                m_CrystalItemMetaList.Add(new ExpandInfo());
            }
        }

        // ページの更新
        m_BarPageCtrl.CalcMaxPage(m_CrystalItemMetaList.Count, CrystalCaseManager.DISP_MAX);
        m_BarPageCtrl.NowPage = 1;
        // Shows the real stored count over capacity, such as 7/10, not the filtered or placeholder
        // entry count.
        m_amountLabel.text = StringTable.GetStringTable(StringTable.TableData.Weapon_91) + CrystalCaseManager.inst.CrystalItemList.Length + '/' + CrystalCaseManager.inst.CrystalItemListCapacity;
        // PageUpdate starts its own coroutine, so InitInfo returns without waiting for the bars to
        // be built.
        PageUpdate(1);
        m_backEventSkip = false;

        yield break;
    }

    /// <summary>
    /// ページめくり
    /// </summary>
    /// <param name="page"></param>
    private void PageUpdate(int page)
    {
        StartCoroutine(this.PageUpdateTask(page));
    }

    /// <summary>
    /// ページめくり処理本体
    /// </summary>
    private IEnumerator PageUpdateTask(int page)
    {
        // Index of the first entry on the page; with a page size of 10, page 2 covers entries 10
        // to 19.
        var dispIndexMin = (page - 1) * CrystalCaseManager.DISP_MAX;

        // Old bars are destroyed and the list cleared first, so m_BarList only ever holds the
        // current page.
        m_ScrollBarPanel.AllBarDestroy();
        m_BarList.Clear();

        // The connect dialog covers the network fetches below and is removed once all bars are set
        // up.
        CommonUtilBase.CreateConnectDialog();
        m_backEventSkip = true;

        // 表示する墓石の固有情報を取得
        for (int j = 0; j < CrystalCaseManager.DISP_MAX; ++j)
        {
            int index = j + dispIndexMin;
            if (index >= m_CrystalItemMetaList.Count)
            {
                break;
            }

            var info = m_CrystalItemMetaList[index] as CrystalCaseManager.CrystalItemInfo;
            if (info == null || info.ItemNo == 0 || info.isEmptyItemInfo)
            {
                continue;
            }

            yield return CrystalCaseManager.inst.GetItemUniqueInfo((enable, wepPacket, clothPacket) =>
            {
                // When the fetch is not enabled, the info keeps whatever unique data it already
                // held.
                if (enable == true)
                {
                    info.WeaponInfo = wepPacket;
                    info.ClothInfo = clothPacket;
                }
            }
            , info.Bag.Value, null);
        }

        // Second pass creates one bar per entry in list order; the expand check comes first
        // because ExpandInfo fails the CrystalItemInfo cast.
        for (int i = 0; i < CrystalCaseManager.DISP_MAX; ++i)
        {
            int index = i + dispIndexMin;
            if (index >= m_CrystalItemMetaList.Count)
            {
                break;
            }

            var info = m_CrystalItemMetaList[index] as CrystalCaseManager.CrystalItemInfo;
            var einfo = m_CrystalItemMetaList[index] as ExpandInfo;
            if (einfo != null)
            {
                this.CreateExpandBar(i);
            }
            else if (info != null)
            {
                // An entry with ItemNo 0 is the free-slot placeholder and gets the empty bar.
                if (info.ItemNo == 0)
                {
                    // ないので空表示
                    this.CreateNullBar(info, i);
                }
                else
                {
                    //あるので表示
                    this.CreateCrystalBar(info, i);
                }
            }
        }

        SetFocus();

        CommonUtilBase.DeleteConnectDialog();
        // The scroll reset itself happens in Update on a later frame.
        m_scrollBarReset = true;

        m_backEventSkip = false;
    }

    /// <summary>
    /// バーを作る
    /// </summary>
    /// <param name="crystalItemInfo"></param>
    /// <param name="bar_index"></param>
    private void CreateCrystalBar(CrystalCaseManager.CrystalItemInfo crystalItemInfo, int bar_index)
    {
        // Requests a single bar: the setup closure fills it and the finish closure appends it to
        // m_BarList.
        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>(CrystalItemSetClouser, (bars) => { CrystalItemSetClouserFinish(bars); }, 1, ItemBarBase.ResPath, this);
        // In Main mode, after each item bar is added the first bar is clicked again, so the detail
        // pane shows the first bar's item.
        if (m_MenuMode == MenuMode.Main && m_BarList.Count >= 1)
        {
            this.OnChildClick(m_BarList[0].gameObject);
        }

        // クロージャ
        void CrystalItemSetClouser(ItemBarBase bar, int idx)
        {
            var invBag = crystalItemInfo.Bag.Value;
            bar.SetItem(invBag);
            bar.SetItemIconEnable(true);
            // Unique data is applied only when the fetch stored it; cloth data is also skipped for
            // items whose itemsubKind is 4.
            if (crystalItemInfo.WeaponInfo is null == false)
            {
                bar.SetWeaponUniqueInfo(invBag, crystalItemInfo.WeaponInfo);
            }
            if (crystalItemInfo.ClothInfo is null == false && crystalItemInfo.ItemElement.itemsubKind != 4)
            {
                bar.SetClothUniqueInfo(invBag, crystalItemInfo.ClothInfo);
            }

            // Prefixing the page-local index gives each bar on a page a distinct name.
            bar.gameObject.name = "Bar" + bar_index + "_" + bar.gameObject.name;
            // This tag is how OnClickTask recognises an item bar and gets its entry back.
            bar.gameObject.AddComponent<CrystalItemInfoBar>().CrystalItemInfo = crystalItemInfo;
            // Applies the crystal case appearance from the entry's case info last, after the
            // standard item fields are set.
            CrystalCaseUtil.ChangeCrystallizeBar(bar, crystalItemInfo.CrystalCaseItemInfo);
        }
        void CrystalItemSetClouserFinish(List<ItemBarBase> bars)
        {
            m_BarList.AddRange(bars.ToArray());
        }
    }

    /// <summary>
    /// ないので空バーを作る
    /// </summary>
    /// <param name="crystalItemInfo"></param>
    /// <param name="bar_index"></param>
    private void CreateNullBar(CrystalCaseManager.CrystalItemInfo crystalItemInfo, int bar_index)
    {
        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>(NullItemSetClouser, (bars) =>
        { NullItemSetClouserFinish(bars); }, 1, ItemBarBase.ResPath, this);

        void NullItemSetClouser(ItemBarBase bar, int idx)
        {
            // The empty bar shows only a label with no icon; its tag carries the placeholder,
            // whose ItemNo 0 sends a click in Npc or ItemUse to the crystallize selection.
            bar.NameLabel.text = StringTable.GetStringTable(StringTable.TableData.Magazin_New_170);
            bar.NameLabel.transform.localPosition = new Vector3(-138f, 12f, -1f);
            bar.gameObject.name = "Bar" + bar_index + "_" + bar.gameObject.name;
            bar.gameObject.AddComponent<CrystalItemInfoBar>().CrystalItemInfo = crystalItemInfo;
            bar.SetItemIconEnable(false);

        }
        void NullItemSetClouserFinish(List<ItemBarBase> bars)
        {
            m_BarList.AddRange(bars.ToArray());
        }
    }

    /// <summary>
    /// 拡張バーを作る
    /// </summary>
    /// <param name="bar_index"></param>
    private void CreateExpandBar(int bar_index)
    {
        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>(ExpandItemSetClouser, (bars) => { ExpandItemSetClouserFinish(bars); }, 1, ItemBarBase.ResPath, this);

        void ExpandItemSetClouser(ItemBarBase bar, int idx)
        {
            // The expand bar's label is the table string with a leading "+ ".
            bar.NameLabel.text = "+ " + StringTable.GetStringTable(StringTable.TableData.Junk_24);
            bar.NameLabel.transform.localPosition = new Vector3(-111f, 12f, -1f);
            bar.gameObject.name = "Bar" + bar_index + "_" + bar.gameObject.name;
            bar.SetItemIconEnable(false);
            // Tagged as Expand with no info, so OnClickTask runs the purchase path instead of item
            // selection.
            var crystalItemInfo = bar.gameObject.AddComponent<CrystalItemInfoBar>();
            crystalItemInfo.CrystalItemInfo = null;
            crystalItemInfo.Type = CrystalItemInfoBar.BarType.Expand;
            // The key sprite is shown and moved beside the label, which exists only on the expand
            // bar.
            bar.KeySprite.enabled = true;
            bar.KeySprite.transform.localPosition = new Vector3(-127.0f, 0f, -1f);
        }
        void ExpandItemSetClouserFinish(List<ItemBarBase> bars)
        {
            m_BarList.AddRange(bars.ToArray());
        }
    }

    /// <summary>
    /// ウィンドウを閉じる
    /// </summary>
    private void WindowClose()
    {
        // Closing works only by changing the manager's state; nothing is destroyed here.
        CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.Close);
    }

    /// <summary>
    /// 結晶化アイテム選択の処理に移行する
    /// </summary>
    /// <param name="crystalItemInfo">結晶化したい墓石の情報</param>
    private void ChangeCrystallizeItemSelectWindow(CrystalCaseManager.CrystalItemInfo crystalItemInfo)
    {
        // The selected entry reaches the Create callback before the state switch.
        m_Result(crystalItemInfo);
        CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.NpcCrystallizeItemSelect);
    }

    /// <summary>
    /// 様々なメイン画面に復元
    /// </summary>
    private void ChangeReInitReInitMainWindow()
    {
        // Npc restores the NPC main screen; both Main and ItemUse restore the menu main screen.
        if (m_MenuMode == MenuMode.Npc)
        {
            CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.ReInitNpcMain);
        }
        else
        {
            CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.ReInitMainMenuMain);
        }
    }

    /// <summary>
    /// 復元アイテム選択に移行
    /// </summary>
    /// <param name="crystalItemInfo">復元したい墓石の情報</param>
    private void ChangeRestoreItemSelectWindow(CrystalCaseManager.CrystalItemInfo crystalItemInfo)
    {
        m_Result(crystalItemInfo);
        CrystalCaseManager.inst.ChangeState(CrystalCaseManager.State.NpcRestoreItemSelect);
    }

    /// <summary>
    /// 拡張アイテムを使用する
    /// </summary>
    private IEnumerator ItemUseTask(InventoryListResponsePacket.Bag bag)
    {
        // Uses the bag just bought; the connect dialog stays up for the request.
        CommonUtilBase.CreateConnectDialog();
        var req = new InventoryUseRequestPacket(bag.itemUniqueNo, true);
        // Starts as OK, so if the response callback never sets it the success branch runs.
        InventoryUseResponsePacket.Result result = InventoryUseResponsePacket.Result.OK;
        yield return NetManager.inst.ExchangePacket<InventoryUseResponsePacket>((response) =>
        {

            result = response.inResult;
        }, req);
        CommonUtilBase.DeleteConnectDialog();

        // On success the panel is shown again and the main screen rebuilt through a state change.
        if (result == InventoryUseResponsePacket.Result.OK)
        {
            // 画面を再表示してメイン画面を作り直す
            m_backEventSkip = false;
            this.gameObject.SetActive(true);
            this.ChangeReInitReInitMainWindow();
        }
        else
        {
            string message;
            // Empty gets its own message; every other failure shares one message. The panel
            // reappears after the player closes the error window.
            if (result == InventoryUseResponsePacket.Result.Empty)
            {
                message = StringTable.GetStringTable(StringTable.TableData.Magazin_New_322);
            }
            else
            {
                message = StringTable.GetStringTable(StringTable.TableData.Magazin_New_306);
            }
            // 失敗を通知して画面を再表示
            OkWindowExec.Create((res) =>
             {
                 m_backEventSkip = false;
                 this.gameObject.SetActive(true);
             }, StringTable.GetStringTable(StringTable.TableData.Magazin_New_295), message, true, false);
        }
    }

    /// <summary>
    /// 墓地の開くデスクリプション等を表示
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
        // Runs on CommonUtilBase rather than this object, so the task keeps going after the expand
        // path deactivates this GameObject, which would stop the panel's own coroutines.
        CommonUtilBase.StartCoroutine(this.OnClickTask(component));
    }

    /// <summary>
    /// 墓地の開くデスクリプション等を表示する処理本体
    /// </summary>
    private IEnumerator OnClickTask(GameObject component)
    {
        if (m_okWindow != null)
        {
            yield break;
        }

        // Buttons are matched by GameObject name, so they need names distinct from each other and
        // from the bars.
        var clickName = component.name;
        // Closing does not stop here; the close button has no CrystalItemInfoBar, so the check
        // below ends the task.
        if (clickName == m_closeButtonLabel.transform.parent.gameObject.name)
        {
            WindowClose();
        }
        else if (clickName == m_descMessageButton.gameObject.name || clickName == m_descMessageButton2.name)
        {
            m_backEventSkip = true;
            // m_okWindow stays set after this, and while it does OnClickTask returns at its first
            // check.
            m_okWindow = OkWindowExec.CreateLabelScrollMenu((ret) =>
            {
                m_backEventSkip = false;
            }, StringTable.GetStringTable(StringTable.TableData.SoulGem00100001), StringTable.GetStringTable(StringTable.TableData.CrystalCase_Description));
        }
        else if (clickName == m_synthesisButton.gameObject.name)
        {
            m_synthesisMode.SetActive(true);
            m_detailMode.SetActive(false);
            m_rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UseItemWindow_10);
        }
        else if (clickName == m_detailButton.gameObject.name)
        {
            m_synthesisMode.SetActive(false);
            m_detailMode.SetActive(true);
            m_rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Item_Name_19);
        }

        // Only bars carry this tag; for button clicks the task ends after the mode or title change
        // above.
        var info = component.GetComponent<CrystalItemInfoBar>();
        if (info == null)
        {
            yield break;
        }

        switch (info.Type)
        {
            case CrystalItemInfoBar.BarType.CrystalItem:
                // Npc and ItemUse leave this screen: a real item goes to restore selection, the
                // ItemNo 0 placeholder to crystallize selection.
                if (m_MenuMode == MenuMode.Npc || m_MenuMode == MenuMode.ItemUse)
                {
                    if (info.CrystalItemInfo.ItemNo != 0)
                    {
                        this.ChangeRestoreItemSelectWindow(info.CrystalItemInfo);
                    }
                    else
                    {
                        this.ChangeCrystallizeItemSelectWindow(info.CrystalItemInfo);
                    }
                    yield break;
                }
                else
                {
                    var bar = info.CrystalItemInfo;
                    if (bar != null)
                    {
                        // Main mode builds the full-item description from the manager's status
                        // packets and fills the detail panel and detail bar.
                        ItemDescription.ItemDescInfo descInfo = ItemDescription.CreateDescription(bar.ToFullItem(), CrystalCaseManager.inst.ChrStatPacket, CrystalCaseManager.inst.ItemStatusListPacket, true);
                        StringBuilder builder = new StringBuilder();
                        builder.Append(descInfo.desc);
                        m_detailDescPanel.DescText = builder.ToString();

                        m_itemBar.NormalMode();
                        m_itemBar.SetItem(bar.Bag.Value);
                        if (bar.WeaponInfo is null == false)
                        {
                            m_itemBar.SetWeaponUniqueInfo(bar.Bag.Value, bar.WeaponInfo);
                        }
                        // Cloth unique data is left off for accessories.
                        if (bar.ClothInfo is null == false && bar.ItemElement.isAccessory == false)
                        {
                            m_itemBar.SetClothUniqueInfo(bar.Bag.Value, bar.ClothInfo);
                        }
                    }
                }
                // Only this Main detail path reaches the recoloring after the switch; every other
                // case leaves earlier.
                break;
            case CrystalItemInfoBar.BarType.Expand:
                {
                    // The expansion item number is parsed from the first value of the constant
                    // entry.
                    var values = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.CRYSTALCASE_LIMIT_EXTEND_ITEM).value;
                    var expandItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(int.Parse(values[0]));
                    // When the shop cannot be used, the player only gets a message naming the
                    // item.
                    if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
                    {
                        // ショップが使えないので案内のみ
                        yield return OkWindowExec.Create((flag) => { }, StringTable.GetStringTable(StringTable.TableData.Item_Name_19), string.Format(StringTable.GetStringTable(StringTable.TableData.CrystalCase_ExpandItemUnavailable), expandItem.jpName));
                        yield break;
                    }

                    // Hides the panel and blocks the back key until the purchase callback runs.
                    m_backEventSkip = true;
                    this.gameObject.SetActive(false);
                    // Keeps at least 3 seconds after the last expansion use; for example, 1.2 s
                    // since the last use waits 1.8 s behind the connect dialog.
                    var remain = CrystalCaseManager.inst.ExpandItemUseTime.AddSeconds(3d) - DateTime.Now;
                    if (remain.TotalSeconds > 0d)
                    {
                        CommonUtilBase.CreateConnectDialog();
                        yield return new WaitForSeconds(Mathf.Min(3f, (float)remain.TotalSeconds));
                    }

                    // On a successful purchase the time is recorded and the item used; otherwise
                    // the back key is unblocked. In both cases the panel is shown again.
                    AcShopItemBuyMenu.Create((res, bag) =>
                    {
                        CommonUtilBase.DeleteConnectDialog();
                        if (res == true)
                        {
                            CrystalCaseManager.inst.ExpandItemUseTime = DateTime.Now;
                            CommonUtilBase.StartCoroutine(this.ItemUseTask(bag));
                        }
                        else
                        {
                            m_backEventSkip = false;
                        }
                        this.gameObject.SetActive(true);
                    }, expandItem.itemNo, IndividualWebItemBuyDialog.ProductSituationCodeType.inventory_expand, StringTable.GetStringTable(StringTable.TableData.Item_Name_19));
                }
                yield break;
            default:
                yield break;
        }

        // Every bar goes back to the normal color, then the clicked bar is highlighted.
        var bars = m_BarList.GetEnumerator();
        while (bars.MoveNext())
        {
            bars.Current.ChangeNormalColor();
        }
        var selectBar = info.GetComponent<ItemBarBase>();
        if (selectBar != null)
        {
            selectBar.ChangeSelectColor();
        }
    }

    /// <summary>
    /// ソート・フィルター画面を開く
    /// </summary>
    public void SortFilterClick()
    {
        // Hides this panel while the filter window is open; its callback shows the panel again and
        // applies the result.
        this.gameObject.SetActive(false);
        ItemSortFilterWindow.CreateCrystalCase((ret) =>
        {
            this.gameObject.SetActive(true);
            this.ChangeSortFilter(ret);

        }, m_crystalSortFilterSettings, SortFilterUtil.ItemSortFilterUI.CrystalCase_Crystallize);
    }

    /// <summary>
    /// ソート・フィルター変更時に呼ばれるデリゲータメソッド
    /// </summary>
    /// <param name="settings"></param>
    private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings)
    {
        // Stores the new settings and rebuilds the whole list from page 1.
        m_crystalSortFilterSettings = settings;
        StartCoroutine(this.InitInfo(m_MenuMode));
    }

    /// <summary>
    /// 端末戻るボタン処理
    /// </summary>
    public override void OnBackKey()
    {
        // Ignored while a rebuild, dialog or purchase has raised m_backEventSkip; otherwise the
        // back key closes the screen.
        if (m_backEventSkip == true)
        {
            return;
        }
        WindowClose();
    }

    /// <summary>
    /// フォーカスできるオブジェクトを返す メソッド
    /// </summary>
    public GameObject[] GetFocusObjList()
    {
        var ret = new List<GameObject>();

        // The pull-down is included only on the new sort/filter path, because InitInfo destroys it
        // otherwise.
        if (CrystalCaseManager.inst.IsUseNewFilterSort)
        {
            ret.AddRange(m_PullDownListButton.GetFocusObjList());
        }

        foreach (var bar in this.m_BarList)
        {
				    ret.Add (bar.gameObject);
        }
        ret.AddRange(m_BarPageCtrl.GetFocusObjList());
        ret.Add(m_closeButtonLabel.transform.parent.gameObject);
        ret.Add(m_descMessageButton2.gameObject);
        ret.Add(m_synthesisButton.gameObject);

        ret.AddRange(m_itemDescPanel.GetFocusObjList());
        ret.AddRange(m_detailDescPanel.GetFocusObjList());
        ret.Add(m_descMessageButton.gameObject);
        ret.Add(m_detailButton.gameObject);

        return ret.ToArray();
    }

    /// <summary>
    /// フォーカスセット メソッド
    /// </summary>
    private void SetFocus()
    {
        // The new focus component is built before the old one is destroyed, so only the latest is
        // kept.
        var next = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList(), UIFocusableComponent.OperationMode.BUTTON, this.gameObject);
        if (m_focusCom != null)
        {
            UnityEngine.GameObject.Destroy(m_focusCom.gameObject);
        }
        m_focusCom = next;
    }

    /// <summary>
    /// 表示するカテゴリを変更
    /// </summary>
    /// <param name="str"></param>
    private void ChangeMenu(string str)
    {
        // Reverse lookup from label to category: the first matching value wins, and an unknown
        // label falls back to ALL.
        var category = CrystalCaseManager.PullDownCategory.ALL;
        foreach (var pair in CrystalCaseManager.inst.CatNameDic.GetEnumerable())
        {
            if (pair.Value == str)
            {
                category = pair.Key;
                break;
            }
        }

        m_NowCategory = category;
        // SORT_FILTER opens the filter window, which rebuilds through ChangeSortFilter; other
        // categories rebuild right away.
        if (m_NowCategory == CrystalCaseManager.PullDownCategory.SORT_FILTER)
        {
            this.SortFilterClick();
        }
        else
        {
            StartCoroutine(this.InitInfo(m_MenuMode));
        }
    }
}
