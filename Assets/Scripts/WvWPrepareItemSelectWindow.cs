/*
 * Shows a two-pane picker where the player chooses which equipment to carry, up to a configured
 * limit, from either the bag list or the warehouse (garage) list. Create copies the caller's carry
 * list into the window. Start loads labels and server data through LoadPacket, builds the bar
 * pools and then draws everything through ItemBarUpdate. ItemBarUpdate rebuilds the filtered
 * bag-side list, pages it onto the bag bars, lays the carry list onto the material bars and
 * reapplies the info mode. Clicks go through OnChildClick into one OnClickTask coroutine at a
 * time. The window finishes by passing the carry list (OK) or null (Back or the back key) to the
 * result callback, then destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WvWPrepareItemSelectWindow : UiPanelControl {
    /// <summary>
    /// Selects which source list the left pane draws from, m_MyItemList for BAG or m_GarageItemList
    /// for WAREHOUSE, and which of the two sort/filter settings is in use.
    /// </summary>
    public enum BAG_KIND {
        BAG = 0,
        WAREHOUSE = 1,
    }

    /// <summary>
    /// Values 0 to 5 double as indexes into m_CategoryConvert, so the array built in
    /// GenerateCategoryPullDownButton must keep this order. ALL and SORT_FILTER are special-cased
    /// in CreatePageItemList, and the rest compare item kinds. NUM_MAX has no array entry.
    /// </summary>
    private enum CATEGORY {
        ALL = 0,
        WEAPON = 1,
        ARMOR = 2,
        AVATAR_WEAPON = 3,
        AVATAR_ARMOR = 4,
        SORT_FILTER = 5,
        NUM_MAX = 6,
    }

    /// <summary>
    /// STATUS is forwarded to visible bars as SwitchStatusDetail(true) and BASIC as
    /// SwitchStatusDetail(false).
    /// </summary>
    private enum EQUIP_INFO {
        BASIC = 0,
        STATUS = 1,
    }

    /// <summary>
    /// Ties a pulldown entry to its CATEGORY and to the item kind that CreatePageItemList compares
    /// against ItemElement.itemKind. name is both the shown label and the key the pulldown callback
    /// matches to find the category again.
    /// </summary>
    private struct CategoryConvert {
        public CATEGORY category;
        public ItemElementBase.NewItemKind itemElemKind;
        public string name;

        public CategoryConvert(CATEGORY _category, ItemElementBase.NewItemKind _itemElemKind, string _name) {
            category = _category;
            itemElemKind = _itemElemKind;
            name = _name;
        }
    }

    /// <summary>
    /// Start creates this many bag bars; ItemBarUpdate pages by the actual bar count rather than by
    /// this constant.
    /// </summary>
    private readonly int PAGE_MAX_BAR = 10;
    /// <summary>
    /// Bars are given these GameObject names when created, and OnClickTask tells which pane a
    /// clicked bar belongs to by comparing against them.
    /// </summary>
    private readonly string BAG_BAR_NAME = "ItemBar";
    private readonly string MAT_BAR_NAME = "ItemBarMat";
    private readonly string WORD_BAR_NAME = "WordBar";
    private readonly string RES_PATH = "Prefabs/UI/WindowStampBar/ItemBar";

    [SerializeField] private UILabel m_LeftTitleLabel;
    [SerializeField] private UILabel m_MsgLabel;
    [SerializeField] private UILabel m_OKButtonLabel;
    [SerializeField] private UILabel m_BackButtonLabel;

    [SerializeField] private UILabel m_RightTitleLabel;
    [SerializeField] private GameObject m_OKButton;

    [SerializeField] private UILabel m_BagNameLabel;
    [SerializeField] private UILabel m_BagButtonLabel;

    [SerializeField] private UILabel m_CategoryNameLabel;
    [SerializeField] private UILabel m_CategoryButtonLabel;
    [SerializeField] private PullDownListButton m_PullDownButton;
    [SerializeField] private UILabel m_EquipInfoNameLabel;
    [SerializeField] private UILabel m_EquipInfoButtonLabel;
    [SerializeField] private ScrollBarPanel m_BagBarScrollPanel;
    [SerializeField] private ScrollBarPanel m_MatBarScrollPanel;
    [SerializeField] private BarPageControl m_BarPageCtrl;
    [SerializeField] private UISlicedSprite m_OKButtonSprite;

    /// <summary>
    /// Carry limit. It is 20 until Start replaces it with the WVW_WEAPON_MAX constant, falling back
    /// to 20 when that is absent. It also sets how many material bars are created.
    /// </summary>
    private int CARRY_ITEM_MAX = 20;
    private List<ItemBarBase> m_BagBarList;
    private List<ItemBarBase> m_MaterialBarList;
    /// <summary>
    /// Currently equipped items from the server. Used to mark carried items with Emark and to
    /// refuse removing an equipped item from the carry list.
    /// </summary>
    private EquipListResponsePacket m_EquipListPacket;
    private List<InventoryListResponsePacket.Bag> m_MyItemList;
    private List<InventoryListResponsePacket.Bag> m_GarageItemList;
    /// <summary>
    /// Per-item detail keyed by itemUniqueNo, filled in LoadPacket from both bag and warehouse
    /// items and looked up while drawing bars.
    /// </summary>
    private CompactDictionary<long, ItemInfoWeaponResponsePacket> m_WeaponIndividualInfo;
    private CompactDictionary<long, ItemInfoClothingResponsePacket> m_ArmorIndividualInfo;
    /// <summary>
    /// True while an OnClickTask runs. OnChildClick drops clicks during that time, so two tasks
    /// never interleave.
    /// </summary>
    private bool m_isUpdateTask;
    private BAG_KIND m_BagKind;
    private CATEGORY m_CategoryKind;
    private EQUIP_INFO m_EquipInfoKind;
    private CategoryConvert[] m_CategoryConvert;
    /// <summary>
    /// Filtered bag-side list, rebuilt by CreatePageItemList on every redraw. The bag bars show a
    /// page-sized slice of it.
    /// </summary>
    private List<InventoryListResponsePacket.Bag> m_PageItemList;
    /// <summary>
    /// Carry list being edited. It starts as the copy made in Create and is what OK hands to
    /// m_Result.
    /// </summary>
    private List<InventoryListResponsePacket.Bag> m_MaterialPageItemList;
    /// <summary>
    /// Kept separately per source, so switching bag kind keeps each source's own filter.
    /// </summary>
    private ItemSortFilterWindow.SortFilterSettings m_bagSortFilterSettings;
    private ItemSortFilterWindow.SortFilterSettings m_garageSortFilterSettings;
    /// <summary>
    /// Receives the chosen carry list on OK, or null on Back or the back key.
    /// </summary>
    private System.Action<List<InventoryListResponsePacket.Bag>> m_Result;
    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// Instantiates the window prefab and sets the carry list and callback, which later steps rely
    /// on. The new List copy means adds and removals in the window do not change the caller's list
    /// object.
    /// </summary>
    public static WvWPrepareItemSelectWindow Create(System.Action<List<InventoryListResponsePacket.Bag>> result, List<InventoryListResponsePacket.Bag> carryItemList) {
        WvWPrepareItemSelectWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "WvW/WvWPrepareItemSelectWindow").GetComponent<WvWPrepareItemSelectWindow>();
        window.m_MaterialPageItemList = new List<InventoryListResponsePacket.Bag>(carryItemList);
        window.m_Result = result;
        return window;
    }

    /// <summary>
    /// Allocates the lists and dictionaries so they are non-null before Start. It also points the
    /// page control's UpdateFunc at ItemBarUpdate, so turning a page redraws the bag bars. The page
    /// argument is ignored because ItemBarUpdate reads NowPage itself.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        m_BagBarList = new List<ItemBarBase>();
        m_MaterialBarList = new List<ItemBarBase>();
        m_MyItemList = new List<global::InventoryListResponsePacket.Bag>();
        m_GarageItemList = new List<global::InventoryListResponsePacket.Bag>();
        m_WeaponIndividualInfo = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
        m_ArmorIndividualInfo = new CompactDictionary<long, ItemInfoClothingResponsePacket>();
        m_PageItemList = new List<InventoryListResponsePacket.Bag>();
        m_bagSortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();
        m_garageSortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();
        m_BarPageCtrl.NowPage = 1;
        m_BarPageCtrl.UpdateFunc = page => {
            ItemBarUpdate();
        };
    }

    /// <summary>
    /// Destroys all bars in both scroll panels, drops the bar lists and destroys the window object.
    /// Every caller invokes m_Result first, so the callback runs while the window still exists.
    /// </summary>
    private void Delete() {
        m_BagBarScrollPanel.AllBarDestroy();
        m_MatBarScrollPanel.AllBarDestroy();
        m_BagBarList = null;
        m_MaterialBarList = null;

        Destroy(gameObject);
    }

    /// <summary>
    /// Runs as a coroutine so it can wait on LoadPacket. Bars, filter settings and the pulldown are
    /// set up only after the server data is in. The first ItemBarUpdate comes after all of that
    /// because it indexes m_BagBarList[0].
    /// </summary>
    private IEnumerator Start() {
        CARRY_ITEM_MAX = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry("WVW_WEAPON_MAX") ?? 20;

        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.StrIndex_4042);
        m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.StrIndex_4043);
        // The message takes the carry limit as its format argument, so it is formatted only after
        // CARRY_ITEM_MAX is resolved.
        m_MsgLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.StrIndex_4044), CARRY_ITEM_MAX);
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.StrIndex_3);
        m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.StrIndex_1);

        m_BagNameLabel.text = StringTable.GetStringTable(StringTable.TableData.StrIndex_1605);
        m_CategoryNameLabel.text = StringTable.GetStringTable(StringTable.TableData.StrIndex_1668);
        m_EquipInfoNameLabel.text = StringTable.GetStringTable(StringTable.TableData.StrIndex_1678);

        yield return LoadPacket();

        // Bars are created only when the pool is empty. CreateAndSetBar hands the created list
        // back through the second callback, which replaces the field.
        if (m_BagBarList.Count == 0) {
            m_BagBarScrollPanel.CreateAndSetBar<ItemBarBase>((bar, idx) => {
                bar.gameObject.name = BAG_BAR_NAME;
            }, (list) => {
                m_BagBarList = list;
            }, PAGE_MAX_BAR, RES_PATH, this);
        }

        // Material bars get one per carry slot, so their count is CARRY_ITEM_MAX.
        if (m_MaterialBarList.Count == 0) {
            m_MatBarScrollPanel.CreateAndSetBar<ItemBarBase>((bar, idx) => {
                bar.gameObject.name = MAT_BAR_NAME;
            }, (list) => {
                m_MaterialBarList = list;
            }, CARRY_ITEM_MAX, RES_PATH, this);
        }

        m_BagButtonLabel.text = GetStringSelectBagKind(m_BagKind);
        m_EquipInfoButtonLabel.text = GetStringSelectEquipInfoKind(EQUIP_INFO.BASIC);

        m_bagSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.Bag);
        m_garageSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.GarageDrawer);

        // The loaded filter state is overridden with SetFilterAllON for both sources before first
        // use.
        m_bagSortFilterSettings.SetFilterAllON();
        m_garageSortFilterSettings.SetFilterAllON();

        // Builds m_CategoryConvert, which CreatePageItemList indexes for every category other than
        // ALL and SORT_FILTER.
        GenerateCategoryPullDownButton();

        ItemBarUpdate();

        // Each button's parent gets a UiComponentControl with this window as panelControll.
        // OnClickTask tells the buttons apart by GameObject name.
        m_BagButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_EquipInfoButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_OKButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        m_BackButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

        // フォーカスのセットアップ
        SetFocus();
    }

    /// <summary>
    /// Ignores clicks while an earlier OnClickTask is still running, so a message box or list
    /// change finishes before the next click is handled.
    /// </summary>
    public override void OnChildClick(GameObject component) {
        if (m_isUpdateTask) {
            return;
        }
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// Dispatches on the clicked object's name. The busy flag is cleared only at the end, after any
    /// awaited message box or coroutine has finished.
    /// </summary>
    private IEnumerator OnClickTask(GameObject component) {
        m_isUpdateTask = true;

        var lastClickButton = component.name;
        if (lastClickButton == BAG_BAR_NAME) {
            var bagBar = component.GetComponent<ItemBarBase>();
            yield return CommonUtilBase.StartCoroutine(SelectBagBar(bagBar));
        } else if (lastClickButton == MAT_BAR_NAME) {
            var matBar = component.GetComponent<ItemBarBase>();
            if (matBar != null && !matBar.IsNoneBar) {
                // An equipped item cannot leave the carry list. A message box is shown instead and
                // the list stays unchanged.
                if (CommonUtil.CheckEquip(m_EquipListPacket, matBar.ItemInfo.itemUniqueNo)) {
                    yield return CommonApiBase.MessageBoxStart(StringTable.GetStringTable(StringTable.TableData.StrIndex_4046), true);
                } else {
                    // Once removed, the item shows again on the bag side, because
                    // CreatePageItemList no longer finds its itemUniqueNo in the carry list.
                    m_MaterialPageItemList.Remove(matBar.ItemInfo);
                    ItemBarUpdate();
                }
            }
        } else if (lastClickButton == "BagButton") {
            // Toggles the source, and UpdateBagKindDetail resets the page and redraws.
            if (m_BagKind == BAG_KIND.BAG) {
                UpdateBagKindDetail(BAG_KIND.WAREHOUSE);
            } else {
                UpdateBagKindDetail(BAG_KIND.BAG);
            }
        } else if (lastClickButton == "EquipInfoButton") {
            if (m_EquipInfoKind == EQUIP_INFO.BASIC) {
                UpdateEquipInfoDetail(EQUIP_INFO.STATUS);
            } else {
                UpdateEquipInfoDetail(EQUIP_INFO.BASIC);
            }
        } else if (lastClickButton == "BackButton") {
            // Back passes null rather than a list, then closes the window.
            m_Result?.Invoke(null);
            Delete();
        } else if (lastClickButton == "OKButton") {
            m_Result?.Invoke(m_MaterialPageItemList);
            Delete();
        }

        m_isUpdateTask = false;
    }

    /// <summary>
    /// Adds the clicked bag item to the carry list. An empty bar does nothing. A full list, meaning
    /// Count at or above CARRY_ITEM_MAX (for example 20 of 20), shows a two-text message box. An
    /// item that fails CheckBringing shows a different message. A successful add redraws, which
    /// also drops the item from the bag side.
    /// </summary>
    private IEnumerator SelectBagBar(ItemBarBase selectBar) {
        if (selectBar == null || selectBar.IsNoneBar) {
            yield break;
        }

        if (m_MaterialPageItemList.Count >= CARRY_ITEM_MAX) {
            yield return CommonApiBase.MessageBoxStart(() => { }, StringTable.GetStringTable(StringTable.TableData.StrIndex_4049) 
                ,StringTable.GetStringTable(StringTable.TableData.StrIndex_4050),true);
        } else if (CheckBringing(selectBar.ItemInfo)) {
            m_MaterialPageItemList.Add(selectBar.ItemInfo);

            ItemBarUpdate();
        } else {
            yield return CommonApiBase.MessageBoxStart(StringTable.GetStringTable(StringTable.TableData.StrIndex_4047), true);
        }
    }

    /// <summary>
    /// Returns true only when the item is known to itemData and the current character may use it. A
    /// nonzero type-release or individual-release character number must equal the player's charaNo.
    /// The player's level must reach equipLv, and CheckEquipJobAllTree must accept featureNo. For
    /// example, an item with equipLv 50 is refused for a level 49 character.
    /// </summary>
    private bool CheckBringing(InventoryListResponsePacket.Bag BringItem) {
        ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(BringItem.itemNo);

        if (element == null) {
            return false;
        }

        int arousal_count;
        if (BringItem.arousal_count != null) {
            arousal_count = (int)BringItem.arousal_count;
        } else {
            arousal_count = 0; // 未覚醒
        }

        PlayerStatus playerStatus = PlayerController.inst.playerStatus;
        if (BringItem.type_release_character_no != 0 && (BringItem.type_release_character_no != playerStatus.charaNo)) { // タイプ解放キャラ
            return false;
        }
        if (BringItem.released_character_no != 0 && (BringItem.released_character_no != playerStatus.charaNo)) {	// 個体解放キャラ
            return false;
        }
        if (playerStatus.level < element.equipLv) { // レベル
            return false;
        }
        if (!element.CheckEquipJobAllTree(playerStatus.featureNo)) { // 職業
            return false;
        }
        return true;
    }

    /// <summary>
    /// The hardware back key behaves like the Back button.
    /// </summary>
    public override void OnBackKey() {
        m_Result?.Invoke(null);
        Delete();
    }

    private void ItemBarUpdate() {
        m_PageItemList.Clear();
        // Rebuilt from scratch on every call, so category, bag kind and carry-list changes all
        // show up here.
        m_PageItemList = CreatePageItemList();
        int idx = 0;

        // Offset of the first entry on the current page, (NowPage - 1) × bar count. With 10 bars
        // and NowPage 3, bars 0 to 9 show entries 20 to 29. If the list has 23 entries, bars 3 to
        // 9 are hidden.
        int CarendarMax = (m_BarPageCtrl.NowPage - 1) * m_BagBarList.Count;
        for (int page = 0; page < m_BagBarList.Count; page++) {
            idx = page + CarendarMax;

            if (m_PageItemList.Count > idx) {//選択した所持品の個数
                ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_PageItemList[idx].itemNo);
                m_BagBarList[page].gameObject.SetActive(true);
                m_BagBarList[page].NormalMode();
                m_BagBarList[page].SetItem(m_PageItemList[idx]);

                // itemKind 2 bars get weapon detail, and non-jewel itemKind 3 bars get cloth
                // detail, when LoadPacket stored an entry for that itemUniqueNo. Otherwise the bar
                // keeps only what SetItem gave it.
                if (element.itemKind == 2) {
                    if (m_WeaponIndividualInfo.TryGetValue(m_PageItemList[idx].itemUniqueNo, out ItemInfoWeaponResponsePacket _individualInfoWeapon)) {
                        m_BagBarList[page].SetWeaponUniqueInfo(m_PageItemList[idx], _individualInfoWeapon);
                    }
                } else if (element.itemKind == 3 && element.itemsubKind != (int)ItemElementBase.NewSubKindItem.Jewel) {
                    if (m_ArmorIndividualInfo.TryGetValue(m_PageItemList[idx].itemUniqueNo, out ItemInfoClothingResponsePacket _individualInfoClothing)) {
                        m_BagBarList[page].SetClothUniqueInfo(m_PageItemList[idx], _individualInfoClothing);
                    }
                }
            } else {
                m_BagBarList[page].gameObject.SetActive(false);
            }
        }

        // If the page is empty, bar 0 is still shown in no-item mode. Reading m_BagBarList[0]
        // requires at least one bag bar to exist.
        if (!m_BagBarList[0].gameObject.activeSelf) {
            m_BagBarList[0].gameObject.SetActive(true);
            m_BagBarList[0].NoItemMode();
        }

        // Recomputes the page count from the filtered count and the bars per page, then resets the
        // scroll position.
        m_BarPageCtrl.CalcMaxPage(m_PageItemList.Count, m_BagBarList.Count);
        m_BagBarScrollPanel.ScrollReset(false);

        // The carry list fills the material bars from the last bar upward. With 20 bars and 3
        // items, items 0, 1 and 2 go to bars 19, 18 and 17, and bars 0 to 16 are hidden.
        idx = m_MaterialBarList.Count - 1;
        for (int page = 0; idx >= 0; page++, idx--) {
            if (m_MaterialPageItemList.Count > page) {
                ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_MaterialPageItemList[page].itemNo);
                m_MaterialBarList[idx].gameObject.SetActive(true);
                m_MaterialBarList[idx].NormalMode();
                m_MaterialBarList[idx].SetItem(m_MaterialPageItemList[page]);

                if (element.itemKind == 2) {
                    if (m_WeaponIndividualInfo.TryGetValue(m_MaterialPageItemList[page].itemUniqueNo, out ItemInfoWeaponResponsePacket _individualInfoWeapon)) {
                        m_MaterialBarList[idx].SetWeaponUniqueInfo(m_MaterialPageItemList[page], _individualInfoWeapon);
                    }
                } else if (element.itemKind == 3 && element.itemsubKind != (int)ItemElementBase.NewSubKindItem.Jewel) {
                    if (m_ArmorIndividualInfo.TryGetValue(m_MaterialPageItemList[page].itemUniqueNo, out ItemInfoClothingResponsePacket _individualInfoClothing)) {
                        m_MaterialBarList[idx].SetClothUniqueInfo(m_MaterialPageItemList[page], _individualInfoClothing);
                    }
                }

                // Marks carried items that are currently equipped, using the same check that
                // blocks their removal.
                m_MaterialBarList[idx].Emark.enabled = CommonUtil.CheckEquip(m_EquipListPacket, m_MaterialPageItemList[page].itemUniqueNo);
            } else {
                m_MaterialBarList[idx].gameObject.SetActive(false);
            }
        }

        // When a slot is free, the bar just above the last carried item becomes the empty prompt.
        // With 20 bars and 3 items, idx = 20 - 1 - 3 = 16. A full list (20 of 20) shows no prompt.
        if (m_MaterialPageItemList.Count < m_MaterialBarList.Count) { // 空き枠
            idx = m_MaterialBarList.Count - 1 - m_MaterialPageItemList.Count; //使ってない枠のスロット上から計算
            m_MaterialBarList[idx].gameObject.SetActive(true);
            m_MaterialBarList[idx].NoItemModeAndSetText(StringTable.GetStringTable(StringTable.TableData.SystemMessage_4045));
        }

        m_MatBarScrollPanel.ScrollReset(false);

        // Reapplies the info mode last, because UpdateEquipInfoDetail only touches active bars and
        // the loops above may have just activated some.
        UpdateEquipInfoDetail(m_EquipInfoKind);
    }

    /// <summary>
    /// Builds the bag-side list from the current source. It filters by category, keeps only equip
    /// items that are not jewels, and drops anything whose itemUniqueNo is already in the carry
    /// list, so an item never shows in both panes. Source order is kept, and no sorting happens
    /// here.
    /// </summary>
    private List<InventoryListResponsePacket.Bag> CreatePageItemList() {
        List<InventoryListResponsePacket.Bag> resultDataArray;
        if (m_BagKind == BAG_KIND.BAG) {
            resultDataArray = m_MyItemList;
        } else {
            resultDataArray = m_GarageItemList;
        }

        List<InventoryListResponsePacket.Bag> list = new List<InventoryListResponsePacket.Bag>();

        ItemSortFilterWindow.SortFilterSettings settings = null;
        // Only SORT_FILTER reads settings. For other categories it stays null and the switch never
        // touches it.
        if (m_CategoryKind == CATEGORY.SORT_FILTER) {
            if (m_BagKind == BAG_KIND.BAG) {
                settings = m_bagSortFilterSettings;
            } else {
                settings = m_garageSortFilterSettings;
            }
        }

        foreach (var data in resultDataArray) {
            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(data.itemNo);
            CATEGORY currentCategory = m_CategoryKind;

            switch (currentCategory) {
                case CATEGORY.ALL:
                    break;
                case CATEGORY.SORT_FILTER:
                    if (!settings.isEnableItemKindFilter(element)) continue;
                    break;
                default:
                    // Other categories compare the mapped kind as an int with itemKind. For
                    // example, WEAPON maps to NewItemKind.EQUIP_WEAPON.
                    if ((int)m_CategoryConvert[(int)m_CategoryKind].itemElemKind != element.itemKind) continue;
                    break;
            }

            if (!element.isEquipItem) continue;
            if (element.isJewel) continue;

            // 付け替え枠にいるかどうか
            bool isContinue = false;
            // Linear scan per source item, so the cost grows with source size times carry count.
            foreach (var material in m_MaterialPageItemList) {
                if (material.itemUniqueNo == data.itemUniqueNo) {
                    isContinue = true;
                    break;
                }
            }
            if (isContinue) continue;

            list.Add(data);
        }

        return list;
    }

    /// <summary>
    /// Returns the button label for a bag kind. A value outside the two cases yields an empty
    /// string.
    /// </summary>
    private string GetStringSelectBagKind(BAG_KIND _kind) {
        switch (_kind) {
            case BAG_KIND.BAG:
                return StringTable.GetStringTable(StringTable.TableData.StrIndex_1603);
            case BAG_KIND.WAREHOUSE:
                return StringTable.GetStringTable(StringTable.TableData.StrIndex_1604);
        }

        // 以下来てはいけない
        return string.Empty;
    }

    /// <summary>
    /// Switching source goes back to page 1, since the old page number may exceed the new list's
    /// page count, then redraws.
    /// </summary>
    private void UpdateBagKindDetail(BAG_KIND _kind) {
        m_BagKind = _kind;
        m_BagButtonLabel.text = GetStringSelectBagKind(m_BagKind);
        m_BarPageCtrl.NowPage = 1;
        
        ItemBarUpdate();
    }

    /// <summary>
    /// Builds the category table in CATEGORY order so each index equals its enum value, and fills
    /// the pulldown with the names in that same order.
    /// </summary>
    private void GenerateCategoryPullDownButton() {
        m_CategoryConvert = new CategoryConvert[]
        {
            new CategoryConvert(CATEGORY.ALL, ItemElementBase.NewItemKind.NONE, StringTable.GetStringTable(StringTable.TableData.StrIndex_1671)),
            new CategoryConvert(CATEGORY.WEAPON, ItemElementBase.NewItemKind.EQUIP_WEAPON, StringTable.GetStringTable(StringTable.TableData.StrIndex_220)),
            new CategoryConvert(CATEGORY.ARMOR, ItemElementBase.NewItemKind.EQUIP_ARMOR, StringTable.GetStringTable(StringTable.TableData.StrIndex_221)),
            new CategoryConvert(CATEGORY.AVATAR_WEAPON, ItemElementBase.NewItemKind.RENTAL_WEAPON, StringTable.GetStringTable(StringTable.TableData.StrIndex_222)),
            new CategoryConvert(CATEGORY.AVATAR_ARMOR, ItemElementBase.NewItemKind.RENTAL_ARMOR, StringTable.GetStringTable(StringTable.TableData.StrIndex_223)),
            new CategoryConvert(CATEGORY.SORT_FILTER, ItemElementBase.NewItemKind.NONE, StringTable.GetStringTable(StringTable.TableData.StrIndex_4589)),
        };

        List<string> settarray = new List<string>();
        for (int i = 0; i < m_CategoryConvert.Length; ++i) {
            var convert = m_CategoryConvert[i];
            settarray.Add(convert.name);
        }

        if (m_PullDownButton != null) {
            // Maps the chosen label back to a category by name, falling back to ALL when nothing
            // matches. If two entries shared a name, the first would win.
            m_PullDownButton.Init(settarray, (str) => {
                var currentCategory = CATEGORY.ALL;
                foreach (var convert in m_CategoryConvert) {
                    if (convert.name == str) {
                        currentCategory = convert.category;
                        break;
                    }
                }

                // Resets to page 1 so the redraw starts at the first page of the newly filtered
                // list.
                m_BarPageCtrl.NowPage = 1;
                m_CategoryKind = currentCategory;

                // SORT_FILTER opens the filter window. The ItemBarUpdate right after still runs at
                // once with the current settings, and ChangeSortFilter redraws again when the
                // filter window returns.
                if (currentCategory == CATEGORY.SORT_FILTER) {
                    SortFilterClick();
                }

                ItemBarUpdate();
            });
            m_PullDownButton.PermitSameSelect = true;
        }
    }

    /// <summary>
    /// Returns the info-mode button label. A value outside the two cases yields an empty string.
    /// </summary>
    private string GetStringSelectEquipInfoKind(EQUIP_INFO _kind) {
        switch (_kind) {
            case EQUIP_INFO.BASIC:
                return StringTable.GetStringTable(StringTable.TableData.StrIndex_1679);
            case EQUIP_INFO.STATUS:
                return StringTable.GetStringTable(StringTable.TableData.StrIndex_1680);
        }

        // 以下来てはいけない
        return string.Empty;
    }

    /// <summary>
    /// Stores the mode, relabels the button, and passes STATUS as true to each active bar in both
    /// panes. Hidden bars are skipped and pick up the mode on the next ItemBarUpdate.
    /// </summary>
    private void UpdateEquipInfoDetail(EQUIP_INFO _kind) {
        m_EquipInfoKind = _kind;
        m_EquipInfoButtonLabel.text = GetStringSelectEquipInfoKind(m_EquipInfoKind);

        for (int i = 0; i < m_BagBarList.Count; ++i) {
            if (m_BagBarList[i].gameObject.activeSelf) {
                // ActiveSelfだったら。というのはおかしいけど、既存ソースに合わせます。
                m_BagBarList[i].SwitchStatusDetail(m_EquipInfoKind == EQUIP_INFO.STATUS);
            }
        }

        for (int i = m_MaterialBarList.Count - 1; i >= 0; --i) {
            if (m_MaterialBarList[i].gameObject.activeSelf) {
                m_MaterialBarList[i].SwitchStatusDetail(m_EquipInfoKind == EQUIP_INFO.STATUS);
            }
        }
    }

    /// <summary>
    /// Hides this window while the filter window is open and passes the current source's settings
    /// to it. The callback shows this window again and hands the returned settings to
    /// ChangeSortFilter.
    /// </summary>
    private void SortFilterClick() {
        gameObject.SetActive(false);

        ItemSortFilterWindow.SortFilterSettings settings;
        if (m_BagKind == BAG_KIND.BAG) {
            settings = m_bagSortFilterSettings;
        } else {
            settings = m_garageSortFilterSettings;
        }
        // 絞り込み画面生成処理
        ItemSortFilterWindow.CreateWvWPrepareItemSelect((ret) => {
            gameObject.SetActive(true);
            ChangeSortFilter(ret);
        }, settings,SortFilterUtil.ItemSortFilterUI.None);
    }

    /// <summary>
    /// Stores the returned settings for the current source only, leaving the other source's filter
    /// untouched. It then shows a label derived from them on the pulldown button and redraws.
    /// </summary>
    private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings) {
        if (m_BagKind == BAG_KIND.BAG) {
            m_bagSortFilterSettings = settings;
        } else {
            m_garageSortFilterSettings = settings;
        }

        m_PullDownButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(settings);

        ItemBarUpdate();
    }

    /// <summary>
    /// Registers the focus list in vertical mode, rooted at this window. Start calls it after the
    /// bars exist so they are included.
    /// </summary>
    private void SetFocus() {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
            GetFocusObjList().ToArray(),
            UIFocusableComponent.OperationMode.VERTICAL,
            gameObject
        );
    }

    /// <summary>
    /// List order sets the vertical focus order: bag, category and info buttons first, then bag
    /// bars, page controls and carry bars, with OK and Back last.
    /// </summary>
    private List<GameObject> GetFocusObjList() {
        List<GameObject> _objList = new List<GameObject>();

        // ボタン
        _objList.Add(m_BagButtonLabel.transform.parent.gameObject);
        _objList.Add(m_CategoryButtonLabel.transform.parent.gameObject);
        _objList.Add(m_EquipInfoButtonLabel.transform.parent.gameObject);

        // バー
        foreach (var _ItemBar in m_BagBarList) {
            _objList.Add(_ItemBar.gameObject);
        }

        _objList.AddRange(m_BarPageCtrl.GetFocusObjList());

        // バー
        foreach (var _ItemBar in m_MaterialBarList) {
            _objList.Add(_ItemBar.gameObject);
        }

        _objList.Add(m_OKButtonLabel.transform.parent.gameObject);
        _objList.Add(m_BackButtonLabel.transform.parent.gameObject);

        return _objList;
    }

    /// <summary>
    /// Fetches, one after another, character stats, the bag inventory, the equip list and the
    /// garage list while a connect dialog is shown. It then builds the detail dictionaries. The
    /// lists are cleared first so a repeat call does not duplicate entries.
    /// </summary>
    private IEnumerator LoadPacket() {
        m_MyItemList.Clear();
        m_GarageItemList.Clear();

        CommonUtilBase.CreateConnectDialog();

        ChrStatResponsePacket _chrResPacket = null;
        ChrStatRequestPacket _chrReqPacket = new ChrStatRequestPacket();
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((res) => {
            _chrResPacket = res;
        }, _chrReqPacket);

        InventoryListResponsePacket _resPacket = null;
        yield return CommonApi.GetInventoryItemListStart((inventory) => { _resPacket = inventory; });

        // Only the first inBagItemCount entries of inBag are copied.
        for (int i = 0; i < _resPacket.inBagItemCount; ++i) {
            m_MyItemList.Add(_resPacket.inBag[i]);
        }

        EquipListRequestPacket reqPacket = new EquipListRequestPacket();
        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((equipList) => { m_EquipListPacket = equipList; }, reqPacket);

        GarageListResponsePacket _garageResPacket = null;
        yield return CommonApi.ListupGarageStart((res) => { _garageResPacket = res; });

        for (int i = 0; i < _garageResPacket.dataS.Length; ++i) {
            m_GarageItemList.Add(_garageResPacket.dataS[i]);
        }

        // Both dictionaries are rebuilt from bag and garage items. itemKind 2 entries get weapon
        // detail and itemKind 3 entries get cloth detail, keyed by itemUniqueNo.
        m_WeaponIndividualInfo.Clear();
        m_ArmorIndividualInfo.Clear();

        foreach (var bag in m_MyItemList) {
            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);

            if (element.itemKind == 2) { //武器
                m_WeaponIndividualInfo.Add(bag.itemUniqueNo, CommonUtil.GetDisguiseWeaponUniquePacket(bag));
            }

            if (element.itemKind == 3) {//クロス防具
                m_ArmorIndividualInfo.Add(bag.itemUniqueNo, CommonUtil.GetDisguiseClothUniquePacket(bag));
            }
        }

        foreach (var bag in m_GarageItemList) {
            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
            if (element.itemKind == 3) {//クロス防具
                m_ArmorIndividualInfo.Add(bag.itemUniqueNo, CommonUtil.GetDisguiseClothUniquePacket(bag));
            }

            if (element.itemKind == 2) { //武器
                m_WeaponIndividualInfo.Add(bag.itemUniqueNo, CommonUtil.GetDisguiseWeaponUniquePacket(bag));
            }
        }

        CommonUtilBase.DeleteConnectDialog();

        yield break;
    }

    /// <summary>
    /// Requests detail for one item and waits for a weapon response whose inUniqueNo matches,
    /// ignoring other packets. The handler stays subscribed until that response arrives, and the
    /// WaitUntil has no timeout.
    /// </summary>
    private IEnumerator WeaponIndividualInfo_Add(long _uniqueNo) {
        ItemInfoWeaponResponsePacket _weaponRes = null;

        NetManager.inst.SendPacket(new ItemInfoRequestPacket(_uniqueNo), true);

        //受信した。
        PacketRecieveHandler recvHandler = new PacketRecieveHandler((packetType, packet) => {
            if (packet is ItemInfoWeaponResponsePacket) {
                if (((ItemInfoWeaponResponsePacket)packet).inUniqueNo == _uniqueNo) {
                    _weaponRes = (ItemInfoWeaponResponsePacket)packet;
                }
            }
        });
        NetManager.inst.packetRecieveEvent += recvHandler;
        yield return new WaitUntil(() => _weaponRes != null);
        NetManager.inst.packetRecieveEvent -= recvHandler;

        m_WeaponIndividualInfo.Add(_uniqueNo, _weaponRes);
    }

    /// <summary>
    /// Follows the same pattern as WeaponIndividualInfo_Add, but for cloth responses, and stores
    /// the result into m_ArmorIndividualInfo.
    /// </summary>
    private IEnumerator ArmorIndividualInfo_Add(long _uniqueNo) {
        ItemInfoClothingResponsePacket _clothRes = null;

        NetManager.inst.SendPacket(new ItemInfoRequestPacket(_uniqueNo), true);

        //受信した。
        PacketRecieveHandler recvHandler = new PacketRecieveHandler((packetType, packet) => {
            if (packet is ItemInfoClothingResponsePacket) {
                if (((ItemInfoClothingResponsePacket)packet).inUniqueNo == _uniqueNo) {
                    _clothRes = (ItemInfoClothingResponsePacket)packet;
                }
            }
        });
        NetManager.inst.packetRecieveEvent += recvHandler;
        yield return new WaitUntil(() => _clothRes != null);
        NetManager.inst.packetRecieveEvent -= recvHandler;

        m_ArmorIndividualInfo.Add(_uniqueNo, _clothRes);
    }

    /// <summary>
    /// Static helper that needs no window. It loads the bag inventory and equip list and passes
    /// retList the bag items that are neither jewels nor currently equipped. Unlike
    /// CreatePageItemList, it checks neither isEquipItem nor category.
    /// </summary>
    public static IEnumerator GetEquipItemList(System.Action<List<InventoryListResponsePacket.Bag>> retList) {
        InventoryListResponsePacket _resPacket = null;
        yield return CommonApi.GetInventoryItemListStart((inventory) => { _resPacket = inventory; });

        List<InventoryListResponsePacket.Bag> _bagList = new List<InventoryListResponsePacket.Bag>();
        for (int i = 0; i < _resPacket.inBagItemCount; ++i) {
            _bagList.Add(_resPacket.inBag[i]);
        }

        EquipListResponsePacket _equipListPacket = null;
        EquipListRequestPacket reqPacket = new EquipListRequestPacket();
        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((equipList) => { _equipListPacket = equipList; }, reqPacket);

        List<InventoryListResponsePacket.Bag> _retList = new List<InventoryListResponsePacket.Bag>();
        foreach (var _bag in _bagList) {
            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(_bag.itemNo);
            if (element.isJewel) {
                continue;
            }
            if (CommonUtil.CheckEquip(_equipListPacket, _bag.itemUniqueNo)) {
                continue;
            }

            _retList.Add(_bag);
        }

        retList(_retList);

        yield break;
    }
}
