/*
 * Shows a paged list of the items held in storage, from which the player draws items into the bag.
 * Init runs as a coroutine. When drawerUniqueID was set it only removes that one entry from the
 * cached lists; otherwise it refetches the whole storage list and files each entry by kind in
 * m_ItemDic. It then picks the list to show (a kind bucket or a filter result), sorts it, sets the
 * page count and fills the reused bars. Category, sort and filter changes repeat that select,
 * sort, page and fill step on the cached lists without refetching. A bar click checks the room
 * left in the bag stack against the current inventory and passes the move to the manager, and the
 * two option checkboxes are read from and written back to PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarehouseDrawerWindow : UiPanelControl
{
    /// <summary>
    /// Page size and also the number of bar objects, which are created once and reused for every
    /// page. The page count is the ceiling of count / 10 with a minimum of 1: 25 items give 3
    /// pages, 20 give 2, 0 give 1.
    /// </summary>
    private const int BAR_MAX = 10;

    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_CatLabel;
    [SerializeField] private UILabel m_BagFrameLabel;
    [SerializeField] private UILabel m_SortLabel;
    [SerializeField] private GameObject m_OpenDetailBox;
    [SerializeField] private GameObject m_CountBox;
    [SerializeField] private UILabel m_BagFrameValLabel;

    [SerializeField] private BarPageControl m_BarPageCtrl;
    [SerializeField] private ScrollBarPanel m_ScrollBarPanel;

    private WarehouseWindowManager m_Mane;
    /// <summary>
    /// Cached storage entries per kind. ALL holds every entry, and each entry can also sit in at
    /// most one kind bucket. The lists are cleared or trimmed in place rather than replaced, and
    /// m_SelectList may be the same list object as one of them.
    /// </summary>
    private CompactDictionary<WarehouseWindowManager.ItemKind, List<InventoryListResponsePacket.Bag>> m_ItemDic;
    /// <summary>
    /// When this is SORT_FILTER, the shown list comes from the manager's filter result instead of a
    /// bucket.
    /// </summary>
    private WarehouseWindowManager.ItemKind m_NowDispKind = WarehouseWindowManager.ItemKind.ALL;
    private SortFilterUtil.SortKind m_NowSortKind = SortFilterUtil.SortKind.OLDER;
    private List<ItemBarBase> m_BarList;

    /// <summary>
    /// Stays false while Init runs, and OnChildClick ignores every click until it becomes true.
    /// </summary>
    private bool m_isInit = false;

    /// <summary>
    /// Gates OnBackKey. It is false during Init and while AlartDeposit's popup is open.
    /// </summary>
    private bool m_isBackKey = false;
    [SerializeField] private PullDownListButton m_CategoryPullDownButton;
    [SerializeField] private PullDownListButton m_SortPullDownButton;

    /// <summary>
    /// Focus links of the page input and both arrows. UpdateBar retargets their up object to the
    /// last visible bar.
    /// </summary>
    private List<UIFocusableItemLinkElem> m_PageLinkEleList;
    private GameObject m_DepoFirstObj;
    private UIFocusableComponent m_FocusCom;

    private ItemSortFilterWindow.SortFilterSettings m_sortFilterSettings;

    /// <summary>
    /// The list that is actually paged and drawn.
    /// </summary>
    private List<InventoryListResponsePacket.Bag> m_SelectList;
    /// <summary>
    /// Unique number of the entry that was just drawn. When it is positive, the next Init removes
    /// only that entry instead of refetching. -1 means none.
    /// </summary>
    private long m_DrawerUniqueID = -1;

    /// <summary>
    /// Set only by a full fetch, so the removal path keeps the previous value.
    /// </summary>
    private int m_warehouseCapacity;

    [SerializeField] private UICheckbox m_detailCheckBox;
    [SerializeField] private UILabel m_detailCheckLabel;
    [SerializeField] private UICheckbox m_countCheckBox;
    [SerializeField] private UILabel m_countCheckLabel;

    //PlayerPrefsのキャッシュに使用
    private const string WAREHOUSE_OP_ITEM_DETAIL = "IsDetailCheck";
    private const string WAREHOUSE_OP_EACH_SELECT = "IsCountCheck";

    /// <summary>
    /// Returns the opposite of the detail checkbox's checked state.
    /// </summary>
    public bool IsOpenDetail { get { return !m_detailCheckBox.isChecked; } }
    public bool IsSelectCount { get { return m_countCheckBox.isChecked; } }
    public PullDownListButton PullDownButtonObj { get { return m_CategoryPullDownButton; } }
    public GameObject LeftArrow { get { return m_BarPageCtrl.LeftArrowObject; } }
    public GameObject OpenDetailBoxObj { get { return m_OpenDetailBox; } }
    public GameObject CountCheckObj { get { return m_CountBox; } }

    public SortFilterUtil.SortKind SelectSortKind { get { return m_NowSortKind; } set { m_NowSortKind = value; } }

    /// <summary>
    /// Must be set before Init runs for Init to take the single-entry removal path.
    /// </summary>
    public long drawerUniqueID { set { m_DrawerUniqueID = value; } }

    /// <summary>
    /// 生成時関数
    /// </summary>
    /// <returns>生成したインスタンス</returns>
    public static WarehouseDrawerWindow Create()
    {
        // Instantiates the "DrawerMenu" UI under the UI root and returns this component from it.
        return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "DrawerMenu").GetComponent<WarehouseDrawerWindow>();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Creates an empty list for each of the ItemKind values 0 to 7, so Init can add to buckets
        // by kind without creating them first.
        m_ItemDic = new CompactDictionary<WarehouseWindowManager.ItemKind, List<InventoryListResponsePacket.Bag>>();
        for (int i = 0; i < 8; i++)
        {
            m_ItemDic.Add((WarehouseWindowManager.ItemKind)i, new List<InventoryListResponsePacket.Bag>());
        }

        // Any page change redraws the bars from the current m_SelectList; the page argument itself
        // is not used.
        m_BarPageCtrl.UpdateFunc = (int page) => { UpdateBar(); };

        m_BarPageCtrl.NowPage = 1;

        m_BarList = new List<ItemBarBase>();
        m_PageLinkEleList = new List<UIFocusableItemLinkElem>();

        m_BarPageCtrl.MaxPage = 1;

        m_SelectList = new List<InventoryListResponsePacket.Bag>();

        SetText();
        m_detailCheckLabel.text = StringTable.GetStringTable(StringTable.TableData.WAREHOUSE_OPEN_DETAIL);
        m_countCheckLabel.text = StringTable.GetStringTable(StringTable.TableData.WAREHOUSE_SELECT_COUNT);
        // Restores the saved checkbox states here so that ClickBar and the focus setup see them
        // from the start.
        LoadCheckBoxOption();
    }

    /// <summary>
    /// ラベルにテキストを設定する関数
    /// </summary>
    private void SetText()
    {
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GARAGE_DRAWER_TITLE);
        m_CatLabel.text = StringTable.GetStringTable(StringTable.TableData.GARAGE_DRAWER_CATEGORY);
        m_BagFrameLabel.text = StringTable.GetStringTable(StringTable.TableData.GARAGE_DRAWER_BAG_FRAME);
        m_SortLabel.text = StringTable.GetStringTable(StringTable.TableData.SORT);
    }

    /// <summary>
    /// WarehouseWindowManagerプロパティ
    /// </summary>
    public WarehouseWindowManager Manager { set { m_Mane = value; } }

    /// <summary>
    /// 初期化完了判定プロパティ
    /// </summary>
    public bool IsInit { get { return m_isInit; } }
    /// <summary>
    /// Unity開始処理
    /// </summary>
    private void Start()
    {
        // m_Mane is dereferenced here, so Manager must be assigned after Create and before the
        // first frame.
        if (m_Mane.IsUseNewFilterSort)
        {
            m_sortFilterSettings = SortFilterUtil.LoadItemSortFilterSettings(SortFilterUtil.ItemSortFilterUI.GarageDrawer);
        }

        if (m_CategoryPullDownButton != null)
        {
            // The category callback maps the chosen name to a kind. In new filter mode,
            // SORT_FILTER opens the sort/filter window instead of switching bucket, and
            // PermitSameSelect lets that entry be chosen again to reopen the window.
            m_CategoryPullDownButton.Init(m_Mane.GetCategoryNameList(),
               (string categoryName) =>
               {
                   var category = m_Mane.GetCategoryKind(categoryName);
                   if (m_Mane.IsUseNewFilterSort)
                   {
                       if (category == WarehouseWindowManager.ItemKind.SORT_FILTER)
                       {
                           // Stored before the window opens so that later Init calls rebuild the
                           // filtered list rather than reading a bucket.
                           m_NowDispKind = category;
                           SortFilterClick();
                           return;
                       }
                   }
                   ChangeCategory(category);
               });
            m_CategoryPullDownButton.PermitSameSelect = m_Mane.IsUseNewFilterSort;
        }
        if (m_SortPullDownButton != null)
        {
            // The sort callback maps the chosen name to a sort kind. ChangeSort ignores the kind
            // that is already active.
            m_SortPullDownButton.Init(m_Mane.GetSortNameList(),
                (string name) => { var kind = m_Mane.GetSortKind(name); ChangeSort(kind); }
                );
        }
    }
    /// <summary>
    /// 初期化処理
    /// </summary>
    public System.Collections.IEnumerator Init()
    {
        // Both gates close until the list is rebuilt, so clicks and the back key are ignored in
        // the meantime.
        m_isBackKey = false;
        m_isInit = false;

        // Removes only the drawn entry, found by its unique number, from every bucket, with no
        // server fetch.
        if (m_DrawerUniqueID > 0)
        {
            foreach (var list in m_ItemDic.Values)
            {
                list.Remove(list.Find(bag => bag.itemUniqueNo == m_DrawerUniqueID));
            }
            // Reset so that the next Init does a full refresh unless a new ID is set.
            m_DrawerUniqueID = -1;
        }
        else
        {
            foreach (var list in m_ItemDic.Values)
            {
                list.Clear();
            }

            // Waits for the storage fetch. The callback fills ALL and the matching kind bucket for
            // each entry.
            yield return CommonApi.ListupGarageStart((InventoryListResponsePacket.Bag[] list, int warehouseCapacity) =>
            {
                // i is a 1-based display index given in server order while j walks the array; for
                // example, the third entry gets index 3.
                for (int i = 1, j = 0; j < list.Length; ++i, ++j)
                {
                    var addBag = list[j];
                    addBag.index = i;
                    addBag.itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(list[j].itemNo);
                    // The changed entry is written back into the array before it is added, so the
                    // lists receive the version with index and itemElement set.
                    list[j] = addBag;
                    m_ItemDic[WarehouseWindowManager.ItemKind.ALL].Add(list[j]);
                    var itemKind = addBag.itemElement.itemKind;
                    // Kinds not listed here stay only in ALL.
                    switch (itemKind)
                    {
                        case ItemKind.CLOTH:
                            m_ItemDic[WarehouseWindowManager.ItemKind.CLOTH].Add(list[j]);
                            break;

                        case ItemKind.USE:
                            m_ItemDic[WarehouseWindowManager.ItemKind.USE].Add(list[j]);
                            break;

                        case ItemKind.WEAPON:
                            m_ItemDic[WarehouseWindowManager.ItemKind.WEAPON].Add(list[j]);
                            break;

                        case ItemKind.COLLECT:
                            m_ItemDic[WarehouseWindowManager.ItemKind.COLLECT].Add(list[j]);
                            break;

                        case ItemKind.AVA_WEAPON:
                            m_ItemDic[WarehouseWindowManager.ItemKind.AVA_WEAPON].Add(list[j]);
                            break;

                        case ItemKind.AVA_CLOTH:
                            m_ItemDic[WarehouseWindowManager.ItemKind.AVA_CLOTH].Add(list[j]);
                            break;
                    }
                }

                m_warehouseCapacity = warehouseCapacity;
            });
        }

        // The count comes from ALL, so it reflects every cached storage entry regardless of the
        // current category or filter.
        m_BagFrameValLabel.text = string.Format(StringTable.Get(STRING_CATEGORY.WAREHOUSE, 40), m_ItemDic[WarehouseWindowManager.ItemKind.ALL].Count, m_warehouseCapacity);

        if (m_Mane.IsUseNewFilterSort && m_NowDispKind == WarehouseWindowManager.ItemKind.SORT_FILTER)
        {
            CreateFilterList();
        }
        else
        {
            m_SelectList = m_ItemDic[m_NowDispKind];
        }
        // Sorting runs after the list is chosen, on both the bucket path and the filter path.
        SortFilterUtil.ExecSortItem(ref m_SelectList, m_NowSortKind);

        // Ceiling division with a minimum of one page: 30 items give 30 / 10 + 1 = 4, reduced to 3
        // because 30 % 10 == 0.
        int allCount = m_SelectList.Count / BAR_MAX + 1;
        if (m_SelectList.Count != 0 && m_SelectList.Count % BAR_MAX == 0)
        {
            allCount--;
        }
        m_BarPageCtrl.MaxPage = allCount;

        // Bars and their focus links are built on the first Init only. AddBarLink uses m_FocusCom,
        // so AddLinkEle must run before the first Init.
        if (m_BarList.Count == 0)
        {
            CreateBar();
            AddBarLink();
        }
        // The filter settings exist in the new filter mode only (Start), as in the deposit window.
        if (m_Mane.IsUseNewFilterSort)
        {
            m_CategoryPullDownButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(m_sortFilterSettings);
        }
        m_SortPullDownButton.SelectBar(m_Mane.GetSortName(m_NowSortKind));

        // Clamps the page when the list has shrunk. For example, 21 items on page 3 become 20
        // after a draw, MaxPage drops to 2 and NowPage moves to 2.
        if (m_BarPageCtrl.MaxPage < m_BarPageCtrl.NowPage)
        {
            m_BarPageCtrl.NowPage = m_BarPageCtrl.MaxPage;
        }

        UpdateBar(true);

        m_isInit = true;

        // The focus list is refreshed only after the bars exist and are filled.
        m_Mane.UpdateFocusList();

        m_isBackKey = true;
    }

    /// <summary>
    /// ガレージアイテムウィンドウのバー生成関数
    /// </summary>
    private void CreateBar()
    {
        m_ScrollBarPanel.AllBarDestroy();


        // Destroys the old bars and creates BAR_MAX new "ItemBar" objects. m_BarList is replaced
        // by the list passed to the callback.
        m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>(null, (List<ItemBarBase> list) => { m_BarList = list; }, BAR_MAX, "ItemBar", this);
    }

    /// <summary>
    /// ガレージアイテムウィンドウのバー更新関数
    /// </summary>
    /// <param name="isReposion">ポジション変更するか</param>
    private void UpdateBar(bool isReposion = false)
    {
        // Index of the first entry on the current page; page 3 starts at index 20.
        var id = (m_BarPageCtrl.NowPage - 1) * BAR_MAX;

        var bags = m_SelectList;

        GameObject lastBar = null;

        // An empty list still shows the first bar, in no-item mode, which requires m_BarList to
        // have at least one bar.
        if (bags.Count == 0)
        {
            foreach (var optionObje in m_BarList)
            {
                optionObje.gameObject.SetActive(false);
            }
            m_BarList[0].gameObject.SetActive(true);
            lastBar = m_BarList[0].gameObject;

            m_BarList[0].NoItemMode();
            m_ScrollBarPanel.ScrollReset(false);
            UpdateUpObjectOfBarPageLink(lastBar);
            return;
        }

        // Walks the bars and the entries together. Bars past the end of the list are hidden, so a
        // last page holding 3 items shows 3 bars.
        foreach (var optionObje in m_BarList)
        {
            var barObject = optionObje.gameObject;

            if (id >= bags.Count)
            {
                barObject.SetActive(false);
                continue;
            }

            barObject.SetActive(true);
            optionObje.NormalMode();
            optionObje.SetItem(bags[id]);

            // The key icon shows whether the entry is locked; ClickBar refuses locked entries when
            // it does not open the detail view.
            optionObje.KeySprite.enabled = bags[id].locked;
            optionObje.Emark.enabled = false;
            optionObje.ChangeNormal();
            var item = bags[id].itemElement;

            // Only weapons, and cloth items other than subkinds 4 and 42, get the extra
            // unique-info display.
            if (item.itemKind == ItemKind.WEAPON)
            {
                optionObje.SetWeaponUniqueInfo(bags[id]);
            }
            else if (item.itemKind == ItemKind.CLOTH && item.itemsubKind != 4 && item.itemsubKind != 42)
            {
                optionObje.SetClothUniqueInfo(bags[id]);
            }

            // Remembers the last visible bar so the page controls' up link points at it.
            lastBar = barObject;

            id++;
        }

        m_ScrollBarPanel.ScrollReset(isReposion);
        UpdateUpObjectOfBarPageLink(lastBar);
    }

    /// <summary>
    /// ガレージアイテムウィンドウのボタンを押した時に起動する関数
    /// </summary>
    /// <param name="component">押されたゲームオブジェクトのコンポーネント</param>
    public override void OnChildClick(GameObject component)
    {
        string clickedName;
        // Ignores clicks during Init and while the manager's bar task flag is set. Buttons are
        // told apart by comparing the object name with string table entries.
        if (!(m_isInit && !m_Mane.isClickBarTask))
        {
            return;
        }

        clickedName = component.name;

        if (clickedName.Equals(StringTable.Get(STRING_CATEGORY.GARAGE_DRAWER, 23)))
        {
            m_Mane.CloseAll();
            return;
        }

        if (clickedName.Equals(StringTable.Get(STRING_CATEGORY.GARAGE_DRAWER, 12)))
        {
            // A bar click runs as a coroutine because it waits for an inventory fetch.
            StartCoroutine(ClickBar(component));
            return;
        }

        if (clickedName.Equals(StringTable.Get(STRING_CATEGORY.GARAGE_DRAWER, 15)))
        {
            SortFilterClick();
        }

        return;
    }

    /// <summary>
    /// バックキー押下時の動作
    /// </summary>
    public override void OnBackKey()
    {
        // Closing is blocked while Init runs and while the AlartDeposit popup is open.
        if (m_isBackKey)
        {
            m_Mane.CloseAll();
        }
    }

    /// <summary>
    /// ガレージアイテムウインドウのバーのカテゴリ変更を行う関数
    /// </summary>
    /// <param name="kind">変更したいカテゴリ</param>
    private void ChangeCategory(WarehouseWindowManager.ItemKind kind)
    {
        // Choosing the current category again does nothing. Any real change resets the view to
        // page 1.
        if (m_NowDispKind == kind)
        {
            return;
        }

        m_NowDispKind = kind;
        // Switches the shown list to that kind's cached bucket; nothing is refetched.
        m_SelectList = m_ItemDic[m_NowDispKind];

        SortFilterUtil.ExecSortItem(ref m_SelectList, m_NowSortKind);

        int allCount = m_SelectList.Count / BAR_MAX + 1;
        if (m_SelectList.Count != 0 && m_SelectList.Count % BAR_MAX == 0)
        {
            allCount--;
        }
        m_BarPageCtrl.MaxPage = allCount;
        m_BarPageCtrl.NowPage = 1;

        UpdateBar();
    }

    /// <summary>
    /// ガレージアイテムウインドウのバーのソート変更を行う関数
    /// </summary>
    /// <param name="kind">変更したいソート</param>
    private void ChangeSort(SortFilterUtil.SortKind kind)
    {
        if (m_NowSortKind == kind)
        {
            return;
        }

        // The current list is sorted with the new kind before the field is updated, so
        // m_NowSortKind keeps the old value until the end.
        SortFilterUtil.ExecSortItem(ref m_SelectList, kind);

        int allCount = m_SelectList.Count / BAR_MAX + 1;
        if (m_SelectList.Count != 0 && m_SelectList.Count % BAR_MAX == 0)
        {
            allCount--;
        }
        m_BarPageCtrl.MaxPage = allCount;
        m_BarPageCtrl.NowPage = 1;

        UpdateBar();

        m_NowSortKind = kind;
    }

    /// <summary>
    /// バー押下時のアクションを行う処理
    /// </summary>
    /// <param name="component">押されたオブジェクト</param>
    /// <returns>コルーチン</returns>
    IEnumerator ClickBar(GameObject component)
    {
        // Marks the manager busy so that further clicks are ignored. This method clears the flag
        // itself only on the locked and bag-full exits; every other path leaves it set.
        m_Mane.isClickBarTask = true;
        var bar = component.GetComponent<ItemBarBase>();
        var item = GlobalResources.GLOBAL_RESOURCES.itemData.find(bar.ItemInfo.itemNo);

        // プレミアム加算後のマックススタック数を獲得しておく
        int stackAddChance = 0;
        // The account's stack bonus is added only for items whose maxStack is at least 99, so
        // maxValue is that maxStack plus the bonus.
        if (item.maxStack >= 99)
        {
            stackAddChance = MyPageCourseInfo.GetBagItemStackAddValue(AccountInfo.inst.user_course_types);
        }
        int maxValue = item.maxStack + stackAddChance;

        InventoryListResponsePacket.Bag[] bags = null;
        // Fetches the current bag contents so the room left in the stack can be measured.
        yield return CommonApi.GetInventoryItemListStart((pac) => { bags = pac.inBag; });

        int nowCnt = 0;
        // nowCnt is the count of the first bag entry with the same item number. Items with
        // maxStack 1 keep 0.
        if (item.maxStack != 1)
        {
            for (int i = 0; i < bags.Length; i++)
            {
                if (item.itemNo == bags[i].itemNo)
                {
                    nowCnt = bags[i].itemCount;
                    break;
                }
            }
        }

        // In the manager's detail mode, the entry and the bag list go to the drawer detail view
        // and nothing moves here.
        if (m_Mane.IsOpenDetail)
        {
            m_Mane.ChangeToDrawer(bar.ItemInfo, ref bags);
            yield break;
        }

        if (bar.ItemInfo.locked)
        {
            m_Mane.isClickBarTask = false;
            yield break;
        }

        // 倉庫側を全数動かす
        int cnt = maxValue;
        if (bar.ItemInfo.itemCount < cnt)
        {
            cnt = bar.ItemInfo.itemCount;
        }

        // Trims cnt to the room left in the stack. Using the numbers above, 99 + 80 > 99, so cnt
        // becomes 99 - 80 = 19; with 99 already in the bag, the bag-full popup appears instead.
        if (item.maxStack != 1 && cnt + nowCnt > maxValue)
        {
            if (maxValue <= nowCnt)
            {
                m_Mane.isClickBarTask = false;
                OKWindow okWindow = OKWindow.Create();
                okWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.OK));
                okWindow.SetModal();
                okWindow.SetAutoDestroyFlag(true);
                okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.WAREHOUSE_BAG_FULL_TITLE), StringTable.GetStringTable(StringTable.TableData.WAREHOUSE_BAG_FULL_MESSAGE));
                yield break;
            }
            cnt = maxValue - nowCnt;
        }

        // The count window appears only when the option is on and more than one unit could move.
        // Otherwise the draw starts at once on GameSystem.inst with cnt.
        if (IsSelectCount && item.maxStack > 1 && cnt > 1)
        {
            m_Mane.CountOnlyWindow.SetInfo(bar.ItemInfo, item, WarehouseCountOnlyWindow.TYPE.DRAWER, cnt);
            m_Mane.CountOnlyWindow.gameObject.SetActive(true);
        }
        else
        {
            GameSystem.inst.StartCoroutine(m_Mane.DrawerTask(bar.ItemInfo, item, cnt));
        }
        // The main windows are hidden in both the count-window case and the direct-draw case.
        m_Mane.SetMainActive(false);
    }

    /// <summary>
    /// Shows a modal popup with two of the manager's texts and blocks the back key until the popup
    /// deactivates, then destroys it.
    /// </summary>
    IEnumerator AlartDeposit()
    {
        m_isBackKey = false;
        var alertWindow = CommonApiBase.CreateUi("Window", "PopRightDrawer");
        var okWind = alertWindow.AddComponent<OKWindow>();
        okWind.SetText(m_Mane.m_TextDict[12], m_Mane.m_TextDict[13]);
        okWind.SetModal();
        while (alertWindow.activeSelf)
        {
            yield return null;
        }
        DestroyImmediate(alertWindow);
        m_isBackKey = true;
    }

    /// <summary>
    /// ソート＆フィルターボタン押下時の動作
    /// </summary>
    public void SortFilterClick()
    {
        // The manager stays busy and the main windows stay hidden until the sort/filter window
        // returns its settings through the callback.
        m_Mane.isClickBarTask = true;
        m_Mane.SetMainActive(false);
        ItemSortFilterWindow.CreateNameSearch(
            (ItemSortFilterWindow.SortFilterSettings ret) =>
            {
                m_Mane.isClickBarTask = false;
                m_Mane.SetMainActive(true);
                ChangeSortFilter(ret);
            },
            m_sortFilterSettings,
            SortFilterUtil.ItemSortFilterUI.GarageDrawer
        );
    }

    /// <summary>
    /// ソート＆フィルターを反映する
    /// </summary>
    /// <param name="settings">反映するソート＆フィルター設定</param>
    private void ChangeSortFilter(ItemSortFilterWindow.SortFilterSettings settings)
    {
        // The settings are stored so the next opening of the window and later Init calls start
        // from them.
        m_sortFilterSettings = settings;
        m_CategoryPullDownButton.ButtonLabel.text = SortFilterUtil.GetCategoryLabelText(m_sortFilterSettings);
        CreateFilterList();

        // The filter result is sorted with the current sort kind and shown from page 1.
        SortFilterUtil.ExecSortItem(ref m_SelectList, m_NowSortKind);

        int allCount = m_SelectList.Count / BAR_MAX + 1;
        if (m_SelectList.Count != 0 && m_SelectList.Count % BAR_MAX == 0)
        {
            allCount--;
        }

        m_BarPageCtrl.MaxPage = allCount;
        m_BarPageCtrl.NowPage = 1;
        UpdateBar();
    }

    /// <summary>
    /// 保持している持ち物情報からフィルターを適用した持ち物リストを作成する
    /// </summary>
    private void CreateFilterList()
    {
        // The manager builds the filtered list from all cached buckets, so it reflects the last
        // fetch or removal.
        m_SelectList = m_Mane.CreateFilterList(m_ItemDic, m_sortFilterSettings);
    }

    /// <summary>
    /// フォーカスオブジェクトリストを作成
    /// </summary>
    /// <returns>このウィンドウのアイテムのフォーカスオブジェクトリスト</returns>
    public List<GameObject> GetFocusObjList()
    {
        // Order: category pulldown, sort pulldown, every bar (hidden ones too), page controls,
        // then the two option boxes.
        var retList = new List<GameObject>();
        retList.AddRange(m_CategoryPullDownButton.GetFocusObjList());
        retList.AddRange(m_SortPullDownButton.GetFocusObjList());

        foreach (var bar in m_BarList)
        {
            retList.Add(bar.gameObject);
        }

        retList.AddRange(m_BarPageCtrl.GetFocusObjList());
        retList.Add(m_OpenDetailBox);
        retList.Add(m_CountBox);

        return retList;
    }

    /// <summary>
    /// フォーカスアイテムリンクを作成する
    /// </summary>
    /// <param name="com">機能させるコンポーネント</param>
    /// <param name="depoMenu">入荷メニューウインドウ</param>
    public void AddLinkEle(UIFocusableComponent com, WarehouseDepositWindow depoMenu)
    {
        // Must run before the first Init because AddBarLink uses m_FocusCom. m_DepoFirstObj is the
        // deposit window's pulldown button, which the category button and every bar link to.
        m_FocusCom = com;

        UIFocusableItemLinkElem link = null;

        m_DepoFirstObj = depoMenu.PullDownButtonObj.ButtonObj;

        // The page input and both arrows are also kept in m_PageLinkEleList so that UpdateBar can
        // retarget their up link.
        link = new UIFocusableItemLinkElem(m_BarPageCtrl.PageInputObject, null, m_CountBox, null, null);
        m_PageLinkEleList.Add(link);

        com.AddItemLinkElem(new UIFocusableItemLinkElem(m_CategoryPullDownButton.ButtonObj, null, null, null, m_DepoFirstObj));
        link = new UIFocusableItemLinkElem(m_BarPageCtrl.LeftArrowObject, null, m_OpenDetailBox, null, depoMenu.RightArrowObj);
        m_PageLinkEleList.Add(link);

        //右折り返し
        link = new UIFocusableItemLinkElem(m_BarPageCtrl.RightArrowObject, null, m_CountBox, null, null);
        m_PageLinkEleList.Add(link);

        foreach (var pageLink in m_PageLinkEleList)
        {
            com.AddItemLinkElem(pageLink);
        }

        // Both option boxes link to the deposit window's close button in two directions.
        com.AddItemLinkElem(new UIFocusableItemLinkElem(m_OpenDetailBox, null, null, depoMenu.CloseButtonObj, depoMenu.CloseButtonObj));

        com.AddItemLinkElem(new UIFocusableItemLinkElem(m_CountBox, null, null, depoMenu.CloseButtonObj, depoMenu.CloseButtonObj));
    }

    /// <summary>
    /// リンクを更新する
    /// </summary>
    private void AddBarLink()
    {
        // Drops stale link elements first, then adds one link per current bar toward the deposit
        // window's pulldown button.
        m_FocusCom.RemoveOwnerNullLinkElement();

        foreach (var bar in m_BarList)
        {

            m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(bar.gameObject, null, null, null, m_DepoFirstObj));
        }
    }

    /// <summary>
    /// バーページコントロールの上のオブジェクトを更新する
    /// </summary>
    /// <param name="upObject">上にしたいオブジェクト</param>
    private void UpdateUpObjectOfBarPageLink(GameObject upObject)
    {
        // Sets the same up target on all three page-control links; it is null only if no bar was
        // shown.
        foreach (var ele in m_PageLinkEleList)
        {
            ele.link_up = upObject;
        }
    }

    private void LoadCheckBoxOption()
    {
        // A missing detail key defaults to 1 (checked). A missing count key reads 0, so the count
        // box starts unchecked. ChangeDetailCheck is registered as the detail box's event by name.
        m_detailCheckBox.isChecked = (PlayerPrefs.GetInt(WAREHOUSE_OP_ITEM_DETAIL, 1) == 1);
        m_detailCheckBox.eventReceiver = this.gameObject;
        m_detailCheckBox.functionName = "ChangeDetailCheck";
        m_countCheckBox.isChecked = (PlayerPrefs.GetInt(WAREHOUSE_OP_EACH_SELECT) == 1);
    }

    private void ChangeDetailCheck()
    {
        // The count option can be used only while the detail box is checked. When the box is
        // re-enabled, the check sprite's alpha is restored from its own checked state; when it is
        // disabled, its collider is turned off and it is greyed.
        if (m_detailCheckBox.isChecked)
        {
            m_countCheckLabel.color = Color.white;
            m_countCheckBox.GetComponent<Collider>().enabled = true;
            m_countCheckBox.checkSprite.alpha = m_countCheckBox.isChecked ? 1 : 0;
            m_countCheckBox.checkSprite.color = Color.red;
        }
        else
        {
            m_countCheckLabel.color = Color.gray;
            m_countCheckBox.GetComponent<Collider>().enabled = false;
            m_countCheckBox.checkSprite.color = Color.gray;
        }
    }

    public void OnDestroy()
    {
        // Saves both boxes as 1 or 0 under the keys that LoadCheckBoxOption reads.
        PlayerPrefs.SetInt(WAREHOUSE_OP_ITEM_DETAIL, m_detailCheckBox.isChecked ? 1 : 0);
        PlayerPrefs.SetInt(WAREHOUSE_OP_EACH_SELECT, m_countCheckBox.isChecked ? 1 : 0);
    }

}
