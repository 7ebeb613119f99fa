/*
 * Lets the player pick an item from their bag or garage to sell at a street stall. Init fetches
 * the inventory, garage and equipment over the network, filters out items that cannot be sold, and
 * buckets them per category into pages of ten; UpdateBar then fills the bars for the current bag,
 * category and page. Category picks, the bag/garage toggle and sort-filter results rebuild the
 * page lists and re-render. Choosing a bar either warns that equipped items cannot be sold or
 * hands the item to StreetStallManager's sell input.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StStallSellSelectWindow : UiPanelControl
{
    /// <summary>
    /// Bars per page: the size of each page bucket and the number of bars created.
    /// </summary>
    const int PAGE_MAX_BAR = 10;

    /// <summary>
    /// Indexes m_EquipItemNoAry; MAX sizes it.
    /// </summary>
    public enum EQ_SITE
    {
        RIGHT_HAND,
        LEFT_HAND,
        HEAD,
        TOP,
        BOTTOM,
        ACCE1,
        ACCE2,


        MAX	,
    }

    public enum BAG_KIND
    {
        BAG=0,
        GARAGE,


        MAX
    }

    /// <summary>
    /// Values double as first indexes into the page lists and ITEM_KIND_NAME; MAX gives the number
    /// of category buckets per bag.
    /// </summary>
    public enum ITEM_KIND
    {
        ALL = 0,   
        USE,
        WEAPON,
        ARMOR,
        COLLECTION,
        AVATAR_WEAPON,
        AVATAR_ARMOR,
        SORT_FILTER,


        MAX
    }
    /// <summary>
    /// Slots follow ITEM_KIND order. SetText overwrites every entry with the same texts Start uses
    /// as m_ItemKindDic keys, so Init can select the pull-down bar by name.
    /// </summary>
    private string[] ITEM_KIND_NAME = 
		{ Message.mbx_3028015364u, Message.mbx_841320495u, Message.mbx_2153546645u, Message.mbx_301687216u, 
			Message.mbx_4242440910u, Message.mbx_2730908004u, Message.mbx_3218920212u, Message.mbx_645674445u}; 

	[SerializeField]
	UILabel m_BagButtonLabel;
    [SerializeField]
    UILabel m_TitleLabel;
    [SerializeField]
    UILabel m_CategoryNameLabel;
    [SerializeField]
    UILabel m_BackButtonLabel;

    [SerializeField]
    UILabel m_BagButtonNameLabel;

    /// <summary>
    /// Gates OnBackKey; it is false while loading, while the alert is open and while the sort
    /// window is open.
    /// </summary>
    bool m_isBackKey = false;

    EquipListResponsePacket m_EQListPacket= null;


    [SerializeField]
    BarPageControl m_BarPageCtrl;
    [SerializeField]
    ScrollBarPanel_lambda m_ScrollBarPanel;
    [SerializeField]
    PullDownListButton m_PullDownListButton;

    /// <summary>
    /// Maps pull-down labels to categories, so a choice is dispatched by its value and not its
    /// position in the list.
    /// </summary>
    CompactDictionary<String, ITEM_KIND> m_ItemKindDic;

    List<ItemBarBase> m_ItemBarList;
    /// <summary>
    /// Indexed [category][page][slot]. After a rebuild each category holds at least one page,
    /// possibly empty, so CreateList can always append to the last page.
    /// </summary>
    List<List<List<InventoryListResponsePacket.Bag>>> m_BagItemPageList;
    List<List<List<InventoryListResponsePacket.Bag>>> m_WareItemPageList;
    /// <summary>
    /// Points at the bag or garage page list and is switched by ClickBagButton and Init. Page
    /// counts are read through it, while UpdateBarTask picks its list from m_BagKind.
    /// </summary>
    List<List<List<InventoryListResponsePacket.Bag>>> m_NowSelectItemPageList;
    /// <summary>
    /// Bag and garage items with 1-based index and item data filled in. They are used only with the
    /// new sort filter as the source for every rebuild.
    /// </summary>
    List<InventoryListResponsePacket.Bag> m_bagItemList = new List<InventoryListResponsePacket.Bag>();
    List<InventoryListResponsePacket.Bag> m_garageItemList = new List<InventoryListResponsePacket.Bag>();
    int m_NowSelect;

    /// <summary>
    /// Per-unique-number cache of bar detail packets, filled on first display and cleared in Init.
    /// </summary>
    CompactDictionary<long, ItemInfoWeaponResponsePacket> m_WeaponUniqueInfoList;
    CompactDictionary<long, ItemInfoClothingResponsePacket> m_ClothUniqueInfoList;

    /// <summary>
    /// Item number worn at each EQ_SITE, filled in GetBagItem and read by PushItemBar.
    /// </summary>
    int[] m_EquipItemNoAry;
    BAG_KIND m_BagKind;
    UIFocusableComponent m_FocusCom;

    bool m_useNewFilterSort;
    private ItemSortFilterWindow.SortFilterSettings m_bagSortFilterSettings = null;
    private ItemSortFilterWindow.SortFilterSettings m_garageSortFilterSettings = null;

    /// <summary>
    /// Sets default state. SetFocus runs here while m_ItemBarList is still empty, so bars join the
    /// focus list only when UpdateBarTask calls SetParts.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_NowSelect = (int)ITEM_KIND.ALL;

        m_BagKind = BAG_KIND.BAG;

        m_BagItemPageList = new List<List<List<InventoryListResponsePacket.Bag>>>();
        m_WareItemPageList = new List<List<List<InventoryListResponsePacket.Bag>>>();
        m_NowSelectItemPageList = m_BagItemPageList;


        m_WeaponUniqueInfoList = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
        m_ClothUniqueInfoList = new CompactDictionary<long, ItemInfoClothingResponsePacket>();

        m_EquipItemNoAry = new int[(int)EQ_SITE.MAX];

        m_ItemKindDic = new CompactDictionary<String, ITEM_KIND>();

        m_ItemBarList = new List<ItemBarBase>();

        m_BarPageCtrl.NowPage = 0;
        // The page index argument is ignored; UpdateBarTask reads the page from m_BarPageCtrl
        // itself.
        m_BarPageCtrl.UpdateFunc = (idx) =>
        {
            UpdateBar();
        };

        m_ScrollBarPanel.BarClickFunc = (bar) =>
        {
            PushItemBar(bar);
        };

        SetFocus();

        m_bagSortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();
        m_garageSortFilterSettings = new ItemSortFilterWindow.SortFilterSettings();

        // Decides, once per window, whether category lists come from CreateFilterList (sorted,
        // with a sort-filter entry) or straight from CreateList.
        m_useNewFilterSort = SortFilterUtil.IsEnableUseNewFilterSort(GameConstants.USE_NEW_SORT_FILTER_STSTALL_SELL);
    }

    /// <summary>
    /// The text dictionary indexes must stay in step with those used as keys in Start.
    /// </summary>
    void SetText()
    {
        StreetStallManager inst = StreetStallManager.inst;

        ITEM_KIND_NAME[(int)ITEM_KIND.ALL] = inst.m_TextDict[20];
        ITEM_KIND_NAME[(int)ITEM_KIND.USE] = inst.m_TextDict[21];
        ITEM_KIND_NAME[(int)ITEM_KIND.WEAPON] = inst.m_TextDict[23];
        ITEM_KIND_NAME[(int)ITEM_KIND.ARMOR] = inst.m_TextDict[24];
        ITEM_KIND_NAME[(int)ITEM_KIND.COLLECTION] = inst.m_TextDict[25];
        ITEM_KIND_NAME[(int)ITEM_KIND.AVATAR_WEAPON] = inst.m_TextDict[26];
        ITEM_KIND_NAME[(int)ITEM_KIND.AVATAR_ARMOR] = inst.m_TextDict[27];
        ITEM_KIND_NAME[(int)ITEM_KIND.SORT_FILTER] = StringTable.GetStringTable(StringTable.TableData.SORT_FILTER);

        m_TitleLabel.text = inst.m_TextDict[16];

        if (null != m_CategoryNameLabel)
        {
            m_CategoryNameLabel.text = inst.m_TextDict[17];
        }

        m_BackButtonLabel.text = inst.m_TextDict[133];
        m_BagButtonLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.SB_NAME_BAG);
        m_BagButtonNameLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.SB_BAG_BUTTON_NAME);
    }

    /// <summary>
    /// The sort-filter entry is added only when the new sort filter is enabled, so without it that
    /// category can never be chosen from the pull-down.
    /// </summary>
    void Start()
    {
        SetText();

        CommonApiBase.AddDeleteUIObject(gameObject);

        StreetStallManager inst = StreetStallManager.inst;
        m_ItemKindDic.Add(inst.m_TextDict[20], ITEM_KIND.ALL);
        m_ItemKindDic.Add(inst.m_TextDict[21], ITEM_KIND.USE);
        m_ItemKindDic.Add(inst.m_TextDict[23], ITEM_KIND.WEAPON);
        m_ItemKindDic.Add(inst.m_TextDict[24], ITEM_KIND.ARMOR);
        m_ItemKindDic.Add(inst.m_TextDict[26], ITEM_KIND.AVATAR_WEAPON);
        m_ItemKindDic.Add(inst.m_TextDict[27], ITEM_KIND.AVATAR_ARMOR);
        m_ItemKindDic.Add(inst.m_TextDict[25], ITEM_KIND.COLLECTION);

        if (m_useNewFilterSort)
        {
            m_ItemKindDic.Add(StringTable.GetStringTable(StringTable.TableData.SORT_FILTER), ITEM_KIND.SORT_FILTER);
        }

        CreateBar();

        List<string> nameList = new List<string>();

        if (null != m_PullDownListButton)
        {
            foreach (string name in m_ItemKindDic.Keys)
            {
                nameList.Add(name);
            }

            m_PullDownListButton.Init(nameList, (name) =>
            {
                if (m_ItemKindDic[name] == ITEM_KIND.SORT_FILTER)
                {
                    SortFilterClick();
                }
                else
                {
                    ChangeCategory((int)m_ItemKindDic[name]);
                }

            });

            m_PullDownListButton.PermitSameSelect = m_useNewFilterSort;
        }
    }

    /// <summary>
    /// Bars are created once. The list callback replaces m_ItemBarList, and UpdateBarTask indexes
    /// it from 0 to PAGE_MAX_BAR - 1, so it relies on receiving that many bars.
    /// </summary>
    void CreateBar()
    {
        m_ItemBarList = new List<ItemBarBase>();

        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>((bar, idx) =>
        {
            Transform tf = bar.transform;
            tf.SetLocalPosZ(-1f);
        },
        (List<ItemBarBase> barList) =>
        {
            m_ItemBarList = barList;
        }
        , PAGE_MAX_BAR
        , ItemBarBase.ResPath);
    }

    public void UpdateBar()
    {
        StartCoroutine(UpdateBarTask());
    }

    /// <summary>
    /// Has no yield before its end, so the whole render runs inside the StartCoroutine call. It
    /// needs itemPageList[m_NowSelect] to hold the page at NowPageAsIdx.
    /// </summary>
    IEnumerator UpdateBarTask()
    {
        int page = m_BarPageCtrl.NowPageAsIdx;
        List<List<List<InventoryListResponsePacket.Bag>>> itemPageList = null;
        if (m_BagKind == BAG_KIND.BAG)
        {
            itemPageList = m_BagItemPageList;
        }
        else
        {
            itemPageList = m_WareItemPageList;
        }

        // All bars are hidden first. Each bar is then shown again, or hidden for good when the
        // page has fewer than ten items. Example: a page of 3 leaves bars 3 to 9 in NoItemMode and
        // inactive.
        for (int i = 0; i < PAGE_MAX_BAR; ++i)
        {
            m_ItemBarList[i].gameObject.SetActive(false);
        }
        InventoryListResponsePacket.Bag item;

        for (int i = 0; i < PAGE_MAX_BAR; ++i)
        {
            m_ItemBarList[i].gameObject.SetActive(true);
            m_ItemBarList[i].NormalMode();
            if (i >= itemPageList[m_NowSelect][page].Count)
            {
                m_ItemBarList[i].NoItemMode();
                m_ItemBarList[i].gameObject.SetActive(false);
                continue;
            }

            item = itemPageList[m_NowSelect][page][i];
            m_ItemBarList[i].SetItem(item);

            // The R mark follows the item data flag. The E mark comes from the equipment list
            // fetched in GetBagItem, and PushItemBar later reads it to refuse the sale.
            if (true == GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo).isEquipUniqueInfo)
            {
                m_ItemBarList[i].Rmark.enabled = true;
            }
            else
            {
                m_ItemBarList[i].Rmark.enabled = false;
            }

            if (CommonUtil.CheckEquip(m_EQListPacket, item.itemUniqueNo))
            {
                m_ItemBarList[i].Emark.enabled = true;
            }
            else
            {
                m_ItemBarList[i].Emark.enabled = false;
            }

            // Non-weapons all take the clothing path. Each item's packet is built once and reused
            // from the cache on later pages and renders.
            if (GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo).isWeapon)
            {
                if (!m_WeaponUniqueInfoList.ContainsKey(item.itemUniqueNo))
                {
                    m_WeaponUniqueInfoList.Add(item.itemUniqueNo, CommonUtil.GetDisguiseWeaponUniquePacket(item));
                }

                m_ItemBarList[i].SetWeaponUniqueInfo(itemPageList[m_NowSelect][page][i], m_WeaponUniqueInfoList[item.itemUniqueNo]);
            }
            else
            {
                if (!m_ClothUniqueInfoList.ContainsKey(item.itemUniqueNo))
                {
                    m_ClothUniqueInfoList.Add(item.itemUniqueNo, CommonUtil.GetDisguiseClothUniquePacket(item));
                }
                m_ItemBarList[i].SetClothUniqueInfo(itemPageList[m_NowSelect][page][i], m_ClothUniqueInfoList[item.itemUniqueNo]);
            }
        }

        // An inactive first bar can only mean the page was empty.
        if (false == m_ItemBarList[0].gameObject.activeSelf)
        {
            CommonUtilBase.SetActiveRecursively(m_ItemBarList[0].gameObject, true);   //パフォーマンスの関係でノーアイテムのときは非アクティブにしたのでアクティブ状態に戻ってもらう
            m_ItemBarList[0].NoItemMode();
        }

        // Focus parts are reset after every render because the set of active bars changes.
        m_ScrollBarPanel.ScrollReset();
        m_FocusCom.SetParts(GetFocusObjList(), false);

        yield break;
    }

    /// <summary>
    /// Must finish before the page lists are usable: UpdateBar runs only after GetBagItem has
    /// rebuilt them. The back key stays disabled for the whole load.
    /// </summary>
    public IEnumerator Init()
    {
        StreetStallManager.inst.m_CompareItem = 0;

        m_NowSelect = (int)ITEM_KIND.ALL;

        m_isBackKey = false;

        if (m_PullDownListButton != null)
        {
            m_PullDownListButton.SelectBar(ITEM_KIND_NAME[m_NowSelect]);
        }

        if (m_useNewFilterSort)
        {
            // Saved settings are loaded separately for bag and garage, so each keeps its own sort
            // and filter.
            m_bagSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.Bag);
            m_garageSortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.GarageDrawer);
        }

        m_BagKind = BAG_KIND.BAG;
        m_NowSelectItemPageList = m_BagItemPageList;
        StreetStallManager.inst.m_isSelectGarage = false;
        m_BagButtonLabel.text = StreetStallManager.inst.GetText(StreetStallManager.TEXT_KEY.SB_NAME_BAG);

        // Cached detail packets are dropped so a reopened window rebuilds them from fresh
        // inventory data.
        GenericDictionaryExtention.Clear(m_ClothUniqueInfoList);
        GenericDictionaryExtention.Clear(m_WeaponUniqueInfoList);

        // These empty category lists have no pages; GetBagItem clears and rebuilds them with one
        // page each.
        for (int loop = 0; loop < (int)ITEM_KIND.MAX; ++loop)
        {
            m_BagItemPageList.Add(new List<List<InventoryListResponsePacket.Bag>>());
            m_WareItemPageList.Add(new List<List<InventoryListResponsePacket.Bag>>());
        }

        m_BarPageCtrl.NowPage = 1;
        m_BarPageCtrl.MaxPage = 1;

        CommonUtilBase.CreateConnectDialog();

        yield return GetBagItem();

        CommonUtilBase.DeleteConnectDialog();

        m_isBackKey = true;

        UpdateBar();
    }

    /// <summary>
    /// Three requests are made in order: inventory, garage, equipment. After each one it stops if
    /// StreetStallManager.inst is gone, leaving the page lists as they were.
    /// </summary>
    IEnumerator GetBagItem()
    {
        InventoryListResponsePacket.Bag[] itemBag = null;
        InventoryListResponsePacket.Bag[] garItem = null;

        yield return CommonApi.GetInventoryItemListStart((InventoryListResponsePacket inventory) =>
        {
            itemBag = inventory.inBag;
        });

        if (null == StreetStallManager.inst)
        {
            yield break;
        }

        yield return CommonApi.ListupGarageStart((garageItems, garageMax) =>
        {
            garItem = garageItems;
        });

        if (null == StreetStallManager.inst)
        {
            yield break;
        }

        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>((EquipListResponsePacket equipList) =>
        {
            m_EQListPacket = equipList;
        }, new EquipListRequestPacket());

        if (null == StreetStallManager.inst)
        {
            yield break;
        }

        // The equipped pieces' item numbers by site, which PushItemBar compares a chosen item with.
        for (int loop = 0; loop < (int)EQ_SITE.MAX; ++loop)
        {
            m_EquipItemNoAry[loop] = AvatarUtil.GetItemNo(m_EQListPacket.inEquipItemList[loop], itemBag);
        }

        m_bagItemList.Clear();
        m_garageItemList.Clear();

        // Sets 1-based positions in server order and stores the item data on the array elements in
        // place, then copies them to the lists. These are the only inputs CreateFilterList and
        // ChangeCategory read later.
        if (m_useNewFilterSort)
        {
            int index = 1;
            for (int loop = 0; loop < itemBag.Length; ++loop)
            {
                itemBag[loop].index = index;
                itemBag[loop].itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemBag[loop].itemNo);
                index++;
                m_bagItemList.Add(itemBag[loop]);
            }

            index = 1;
            for (int loop = 0; loop < garItem.Length; ++loop)
            {
                garItem[loop].index = index;
                garItem[loop].itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(garItem[loop].itemNo);
                index++;
                m_garageItemList.Add(garItem[loop]);
            }
        }

        m_BagItemPageList.Clear();
        m_WareItemPageList.Clear();

        // Every category gets one empty page so CreateList can read the last page of any bucket.
        for (int loop = 0; loop < (int)ITEM_KIND.MAX; ++loop)
        {
            m_BagItemPageList.Add(new List<List<InventoryListResponsePacket.Bag>>());
            m_BagItemPageList[loop].Add(new List<InventoryListResponsePacket.Bag>());
            m_WareItemPageList.Add(new List<List<InventoryListResponsePacket.Bag>>());
            m_WareItemPageList[loop].Add(new List<InventoryListResponsePacket.Bag>());
        }

        if (m_useNewFilterSort)
        {
            CreateFilterList(BAG_KIND.BAG);
            CreateFilterList(BAG_KIND.GARAGE);
        }
        else
        {
            CreateList(itemBag, m_BagItemPageList);
            CreateList(garItem, m_WareItemPageList);
        }

        // Keeps the pull-down label showing the current bag's filter text when a reload happens
        // while the sort-filter category is selected.
        if (m_NowSelect == (int)ITEM_KIND.SORT_FILTER)
        {
            ItemSortFilterWindow.SortFilterSettings settings = (m_BagKind == BAG_KIND.BAG) ? m_bagSortFilterSettings : m_garageSortFilterSettings;
            m_PullDownListButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(settings);
        }

        m_BarPageCtrl.NowPage = 1;
        m_BarPageCtrl.MaxPage = m_NowSelectItemPageList[m_NowSelect].Count;
    }

    /// <summary>
    /// Appends each sellable item to the ALL bucket and to its own category bucket, opening a new
    /// page when the last one holds PAGE_MAX_BAR items. Example: the 11th ALL item starts ALL page
    /// 2. The target lists must already have one page per category.
    /// </summary>
    void CreateList(InventoryListResponsePacket.Bag[] itemArray, List<List<List<InventoryListResponsePacket.Bag>>> itemPageList)
    {
        InventoryListResponsePacket.Bag item;

        for (int loop = 0; loop < itemArray.Length; ++loop)
        {
            item = itemArray[loop];

            if (CheckEnableListItem(item) == false)
            {
                continue;
            }

            // Item-data kinds above 4 shift down one to land on the enum index. For example, kind
            // 5 goes to index 4 (COLLECTION) and kind 6 to index 5 (AVATAR_WEAPON).
            int itemKind = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo).itemKind;
            if (4 < itemKind)
            {
                itemKind--;
            }

            if (itemPageList[(int)ITEM_KIND.ALL][itemPageList[(int)ITEM_KIND.ALL].Count - 1].Count == PAGE_MAX_BAR)
            {
                itemPageList[(int)ITEM_KIND.ALL].Add(new List<InventoryListResponsePacket.Bag>());
            }

            if (itemPageList[itemKind][itemPageList[itemKind].Count - 1].Count == PAGE_MAX_BAR)
            {
                itemPageList[itemKind].Add(new List<InventoryListResponsePacket.Bag>());
            }

            itemPageList[(int)ITEM_KIND.ALL][itemPageList[(int)ITEM_KIND.ALL].Count - 1].Add(item);
            itemPageList[itemKind][itemPageList[itemKind].Count - 1].Add(item);


            // The sort-filter bucket is filled only while that category is selected, so callers
            // set m_NowSelect before rebuilding.
            if (m_useNewFilterSort)
            {
                if (m_NowSelect == (int)ITEM_KIND.SORT_FILTER)
                {
                    if (itemPageList[(int)ITEM_KIND.SORT_FILTER][itemPageList[(int)ITEM_KIND.SORT_FILTER].Count - 1].Count == PAGE_MAX_BAR)
                    {
                        itemPageList[(int)ITEM_KIND.SORT_FILTER].Add(new List<InventoryListResponsePacket.Bag>());
                    }

                    itemPageList[(int)ITEM_KIND.SORT_FILTER][itemPageList[(int)ITEM_KIND.SORT_FILTER].Count - 1].Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Rejects locked items, items with an arousal count above zero, items with a monster type,
    /// items not flagged tradeable in item data, and the premium ticket item. It then checks trade
    /// state against the sell type.
    /// </summary>
    bool CheckEnableListItem(InventoryListResponsePacket.Bag item)
    {
        if (item.locked)
        {
            return false;
        }

        if (item.arousal_count.HasValue && item.arousal_count.Value > 0)
        {
            return false;
        }

        if (item.monster_type > 0)	//catch上げ済みモンスター
        {
            return false;
        }

        ItemElement elm = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);

        if (!elm.isTradeMaster)
        {
            return false;
        }

        if (StreetStallManager.inst.PremiumTicketItemNo.HasValue
            && StreetStallManager.inst.PremiumTicketItemNo.Value == item.itemNo)
        {
            return false;
        }

        bool isPremiumUse
            = (StreetStallManager.inst.m_SellType == StreetStallManager.SellType.PREMIUM)
                || (StreetStallManager.inst.m_SellType == StreetStallManager.SellType.PREMIUM_APPOINT);

        // Premium sell types accept only trade state 2; other sell types accept only states 0 and
        // 1.
        if (isPremiumUse)
        {
            if (item.tradeState != 2)
            {
                return false;
            }
        }
        else
        {
            if (item.tradeState > 1)	//1はOK
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Keeps the items that pass the bag's kind filter, sorts them by the bag's SortMode, and
    /// unwraps each metaData back into a Bag. It then rebuilds that bag's page lists from the
    /// sorted order. CreateList still applies CheckEnableListItem, so sorting never brings back an
    /// unsellable item.
    /// </summary>
    void CreateFilterList(BAG_KIND kind)
    {
        List<InventoryListResponsePacket.Bag> itemList = null;
        List<List<List<InventoryListResponsePacket.Bag>>> itemPageList = null;
        ItemSortFilterWindow.SortFilterSettings settings = null;

        if (kind == BAG_KIND.BAG)
        {
            itemPageList = m_BagItemPageList;
            itemList = m_bagItemList;
            settings = m_bagSortFilterSettings;
        }
        else
        {
            itemPageList = m_WareItemPageList;
            itemList = m_garageItemList;
            settings = m_garageSortFilterSettings;
        }

        List<SortFilterUtil.SortItemInfo> sortList = new List<SortFilterUtil.SortItemInfo>();

        foreach (InventoryListResponsePacket.Bag item in itemList)
        {
            if (settings.isEnableItemKindFilter(item.itemElement))
            {
                sortList.Add(new SortFilterUtil.SortItemInfo(item.index, item.itemElement, item));
            }
        }

        SortFilterUtil.ExecItemSort(ref sortList, settings.SortMode);

        List<InventoryListResponsePacket.Bag> sortBagList = new List<InventoryListResponsePacket.Bag>();

        foreach (SortFilterUtil.SortItemInfo sortInfo in sortList)
        {
            // Entries whose metaData is not a Bag are dropped.
            var bag = sortInfo.metaData as InventoryListResponsePacket.Bag?;

            if (bag != null)
                sortBagList.Add(bag.Value);
        }

        itemPageList.Clear();
        for (int loop = 0; loop < (int)ITEM_KIND.MAX; ++loop)
        {
            itemPageList.Add(new List<List<InventoryListResponsePacket.Bag>>());
            itemPageList[loop].Add(new List<InventoryListResponsePacket.Bag>());
        }

        CreateList(sortBagList.ToArray(), itemPageList);
    }

    /// <summary>
    /// Buttons are recognised by name, with the manager's object name as a prefix.
    /// </summary>
    public override void OnChildClick(UnityEngine.GameObject component)
    {
        string strName = component.name;

        if(strName == StreetStallManager.inst.name + "_BackButton")
        {
            StreetStallManager.inst.ChangeSellTypeSelect();
        }
        else if (strName == StreetStallManager.inst.name + "_BagButton")
        {
            ClickBagButton();
        }
    }

    public override void OnBackKey()
    {
        if (m_isBackKey == true)
        {
            StreetStallManager.inst.ChangeSellTypeSelect();
        }
    }

    /// <summary>
    /// With the new sort filter both bags are rebuilt from the unsorted source lists, so a plain
    /// category shows the items in server order. Without it the lists built at load are reused as
    /// they are.
    /// </summary>
    void ChangeCategory(int kind)
    {
        m_NowSelect = kind;
        if(m_useNewFilterSort)
        {
            m_WareItemPageList.Clear();
            m_BagItemPageList.Clear();

            int loop;
            for (loop = 0; loop < (int)ITEM_KIND.MAX; ++loop)
            {
                m_BagItemPageList.Add(new List<List<InventoryListResponsePacket.Bag>>());
                m_BagItemPageList[loop].Add(new List<InventoryListResponsePacket.Bag>());
                m_WareItemPageList.Add(new List<List<InventoryListResponsePacket.Bag>>());
                m_WareItemPageList[loop].Add(new List<InventoryListResponsePacket.Bag>());
            }

            CreateList(m_bagItemList.ToArray(), m_BagItemPageList);
            CreateList(m_garageItemList.ToArray(), m_WareItemPageList);
        }


        m_BarPageCtrl.NowPage = 1;
        m_BarPageCtrl.MaxPage = m_NowSelectItemPageList[m_NowSelect].Count;
        UpdateBar();
    }

    /// <summary>
    /// Cycles through the bags: GARAGE is 1, plus 1 gives 2, and 2 modulo MAX (2) wraps back to BAG
    /// (0). The stall manager is told which bag the sale comes from.
    /// </summary>
    void ClickBagButton()
    {
        m_BagKind += 1;
        m_BagKind = (BAG_KIND)((int)m_BagKind % (int)BAG_KIND.MAX);

        ItemSortFilterWindow.SortFilterSettings settings = null;

        if (m_BagKind == BAG_KIND.BAG)
        {
            StreetStallManager.inst.m_isSelectGarage = false;
            m_NowSelectItemPageList = m_BagItemPageList;
            settings = m_bagSortFilterSettings;
        }
        else
        {
            StreetStallManager.inst.m_isSelectGarage = true;
            m_NowSelectItemPageList = m_WareItemPageList;
            settings = m_garageSortFilterSettings;
        }

        if (m_useNewFilterSort)
        {
            // Only the sort-filter category depends on per-bag settings, so only it is rebuilt for
            // the newly shown bag.
            if (m_NowSelect == (int)ITEM_KIND.SORT_FILTER)
            {
                CreateFilterList(m_BagKind);
                m_PullDownListButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(settings);
            }
        }

        m_BagButtonLabel.text = ((m_BagKind == BAG_KIND.BAG) ? StreetStallManager.inst.GetText(StreetStallManager.TEXT_KEY.SB_NAME_BAG) : StreetStallManager.inst.GetText(StreetStallManager.TEXT_KEY.SB_NAME_GARAGE));

        m_BarPageCtrl.NowPage = 1;
        m_BarPageCtrl.MaxPage = m_NowSelectItemPageList[m_NowSelect].Count;

        UpdateBar();
    }

    /// <summary>
    /// Hides this window while the sort window is open and blocks the back key until the callback
    /// restores both.
    /// </summary>
    public void SortFilterClick()
    {
        ItemSortFilterWindow.SortFilterSettings settings = null;
        if (m_BagKind == BAG_KIND.BAG)
        {
            settings = m_bagSortFilterSettings;
        }
        else
        {
            settings = m_garageSortFilterSettings;
        }

        gameObject.SetActive(false);

        m_isBackKey = false;
        ItemSortFilterWindow.Create((ItemSortFilterWindow.SortFilterSettings ret) =>
        {
            // ダイアログ側のクローズ処理が遅延してBackKey取得できないのを回避する為の処理
            gameObject.SetActive(true);
            m_isBackKey = true;
            ChangeSortFilter(ret);
        }, settings, SortFilterUtil.ItemSortFilterUI.None);
    }

    /// <summary>
    /// m_NowSelect is set before CreateFilterList so that CreateList fills the sort-filter bucket.
    /// </summary>
    private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings)
    {
        if (m_BagKind == BAG_KIND.BAG)
        {
            m_bagSortFilterSettings = settings;
        }
        else
        {
            m_garageSortFilterSettings = settings;
        }

        m_NowSelect = (int)ITEM_KIND.SORT_FILTER;
        m_PullDownListButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(settings);
        CreateFilterList(m_BagKind);
        m_BarPageCtrl.NowPage = 1;
        m_BarPageCtrl.MaxPage = m_NowSelectItemPageList[m_NowSelect].Count;
        UpdateBar();
    }

    /// <summary>
    /// Equipped items, shown by the E mark, are checked before the empty-bar test and only raise
    /// the alert.
    /// </summary>
    void PushItemBar(GameObject component)
    {
        ItemBarBase bar = component.GetComponent<ItemBarBase>();

        if (true == bar.Emark.enabled)
        {
            StartCoroutine(AlartSell());
            return;
        }

        if(true == bar.IsNoneBar)
        {
            return;
        }

        // Stays 0 when no equipped piece applies. Item kind 2 is compared with the right hand.
        // Kind 3 is compared by sub kind: 1 with HEAD, 2 with TOP and 3 with BOTTOM. Example: kind
        // 3, sub kind 2 gives m_EquipItemNoAry[TOP].
        int compareItemNo = 0;

        InventoryListResponsePacket.Bag bagItem = bar.ItemInfo;

        ItemElement elm = GlobalResources.GLOBAL_RESOURCES.itemData.find(bagItem.itemNo);

        if (2 == elm.itemKind)
        {
            compareItemNo = m_EquipItemNoAry[(int)EQ_SITE.RIGHT_HAND];
        }
        else if (3 == elm.itemKind)
        {
            byte itemType = elm.itemsubKind;

            if (1 == itemType)
            {
                compareItemNo = m_EquipItemNoAry[(int)EQ_SITE.HEAD];
            }
            else if (2 == itemType)
            {
                compareItemNo = m_EquipItemNoAry[(int)EQ_SITE.TOP];
            }
            else if (3 == itemType)
            {
                compareItemNo = m_EquipItemNoAry[(int)EQ_SITE.BOTTOM];
            }
        }

        StreetStallManager.inst.m_CompareItem = compareItemNo;

        StreetStallManager.inst.ChangeSellInput(false, bar.ItemInfo);
    }

    /// <summary>
    /// Polls once a frame until the modal window's object turns inactive, then destroys it and
    /// restores the back key.
    /// </summary>
    IEnumerator AlartSell()
    {
        m_isBackKey = false;

        StreetStallManager inst = StreetStallManager.inst;

        GameObject windowObj = CommonApiBase.CreateUi("", "");
        OKWindow okWindow = windowObj.AddComponent<OKWindow>();
        okWindow.SetModal();
        okWindow.SetText(inst.m_TextDict[28], inst.m_TextDict[29]);

        while (windowObj.activeSelf)
        {
            yield return null;
        }

        UnityEngine.Object.DestroyImmediate(windowObj);

        m_isBackKey = true;
	}

    public void FocusReset()
    {
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ALL, this.gameObject);
    }

    /// <summary>
    /// Focus order: bag button, pull-down entries, item bars, page controls, back button.
    /// </summary>
    List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObj = new List<GameObject>();

        focusObj.Add(m_BagButtonLabel.transform.parent.gameObject);

        if(null != m_PullDownListButton)
        {
            focusObj.AddRange(m_PullDownListButton.GetFocusObjList());
        }

        foreach (ItemBarBase bar in m_ItemBarList)
        {
            focusObj.Add(bar.gameObject);
        }

        if (null != m_BarPageCtrl)
        {
            focusObj.AddRange(m_BarPageCtrl.GetFocusObjList());
        }

        focusObj.Add(m_BackButtonLabel.transform.parent.gameObject);

        return focusObj;
    }
}
