/*
 * Shows the bag's items in a paged list, ten rows at a time, split by category, next to a reward
 * box window that it creates and destroys with itself. Create instantiates the window and calls
 * the private Init, which builds the reward box and the focus groups. Start then builds the
 * category bars and the ten reusable rows and runs the public Init coroutine. That coroutine
 * fetches the inventory and the equip list, drops equipped and locked items, sorts the rest into
 * per-category lists and draws a page through BarInit and UpdateBar. Picking a row opens a
 * destroy-count window, and a YES result reloads everything.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class ChallengeDungeonRewardBagWindow : UiPanelControl
{
    #region SERIALIZE

    [SerializeField]
    private UILabel m_TitleLabel;

    [SerializeField]
    private UILabel m_CategoryButtonLabel;

    [SerializeField]
    private UILabel m_CloseButtonLabel;

    [SerializeField]
    private UILabel m_WeightLabel;

    [SerializeField]
    private UILabel m_WeightTextLabel;

    [SerializeField]
    private UILabel m_FrameLabel;

    [SerializeField]
    private UILabel m_FrameTextLabel;

    [SerializeField]
    private UILabel m_CategoryTextLabel;

    [SerializeField]
    private UIGrid m_BarGrid;

    [SerializeField]
    private UIDraggablePanel m_DraggablePanel;

    #endregion SERIALIZE

    /// <summary>
    /// The fixed pool of MAX_BAR_COUNT rows made by CreateBar; UpdateBar reuses these rows for
    /// every page rather than creating one row per item.
    /// </summary>
    private List<ItemInfoBar> m_BarList;

    private GameObject m_BarPrefab;

    /// <summary>
    /// One list per entry of m_CategoryNames, indexed by ItemCategory cast to int. The ALL_ITEM
    /// list is filled from the server, and Init fills the other lists from it.
    /// </summary>
    private List<List<InventoryListResponsePacket.Bag>> m_ItemInfoList;

	[SerializeField]
	private UIGrid m_CategoryGrid;

    [SerializeField]
	private TweenScale m_TweenScale;

    /// <summary>
    /// Sized in Awake to cover the whole UI root and enabled only while the category menu is open.
    /// CategoryOpen flips it, and CategotyTweenEnd reads it to tell an opening from a closing.
    /// </summary>
    [SerializeField]
    private BoxCollider m_FullCollider;

    /// <summary>
    /// The selected category. It starts at the enum's default value and is set from a category
    /// bar's number in CategorySort.
    /// </summary>
    private ItemBagUIManager.ItemCategory m_CategoryIndex;

    private CategoryBar[] m_CategoryBarArray;

    [SerializeField]
    private BarPageControl m_BarPageCtrl;

    /// <summary>
    /// Per-item details for weapons and cloths, keyed by item unique number. UpdateBar looks one up
    /// for each weapon or cloth row, so Init must have stored an entry for each of them.
    /// </summary>
    private CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos> m_WeaponUniqueInfoList;

    private CompactDictionary<long, CommonUtilBase.ClothUniqueInfos> m_ClothUniqueInfoList;

    /// <summary>
    /// Equipped and avatar unique numbers from the last equip-list response. Init uses them to
    /// filter items, and UpdateBar uses them for equip marks.
    /// </summary>
    private EquipListResponsePacket m_EQListPacket;

    /// <summary>
    /// Invoked with OK by DestroyObj, or with CLOSE_ONLY by CloseButtonTask, just before the window
    /// is destroyed.
    /// </summary>
    private System.Action<GameConstants.WindowResult> m_Result;

    private ChallengeDungeonRewardBoxWindow m_CDRewardBox;

    private UIFocusableComponent m_FocusCom;

    private UIFocusableComponent m_CatFocusCom;

    // 対象メソッド取得で使用
    private readonly string SELECT_METHOD_NAME = "SelectExec";

    /// <summary>
    /// Both method names are handed to UI components as strings and called by name. Renaming
    /// SelectExec or CategorySort without updating these strings breaks row selection or category
    /// choice.
    /// </summary>
    private readonly string EVENT_METHOD_NAME = "CategorySort";

    // Dragパネルのディフォルト値
    private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15.0f, 0.0f, -1.0f);

    /// <summary>
    /// Clip range as center x, center y, width and height. It is reset together with
    /// DEFAULT_PANEL_POS whenever the list is redrawn or the category changes.
    /// </summary>
    private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0, 0, 480.0f, 400.0f);

    /// <summary>
    /// Rows per page, and also the size of the row pool, so every loop index in UpdateBar has a
    /// matching row.
    /// </summary>
    private readonly int MAX_BAR_COUNT = 10;

    /// <summary>
    /// The position of each name is used as its category number. CategoryBarCreate gives bar i the
    /// number i and CategorySort casts it to ItemCategory, so this order must match that enum and
    /// the size of m_ItemInfoList.
    /// </summary>
    private readonly string[] m_CategoryNames =
                          {
                                StringTable.GetStringTable( StringTable.TableData.CHAT_CATEGORY_ALL ),
                                StringTable.GetStringTable( StringTable.TableData.ITEM_TYPE_POISON ),
                                StringTable.GetStringTable( StringTable.TableData.ITEM_TYPE_WEAPON ),
                                StringTable.GetStringTable( StringTable.TableData.ITEM_TYPE_CLOTH ),
                                StringTable.GetStringTable( StringTable.TableData.ITEM_TYPE_RING ),
                                StringTable.GetStringTable( StringTable.TableData.ITEM_TYPE_DECORATION ),
                                StringTable.GetStringTable( StringTable.TableData.ITEM_TYPE_BROOCH )
                          };

    #region アクセサ

    /// <summary>
    /// Write-only hooks that let subclasses replace the result callback or the reward box after
    /// creation.
    /// </summary>
    protected System.Action<GameConstants.WindowResult> window_result
    {
        set { this.m_Result = value; }
    }

    protected ChallengeDungeonRewardBoxWindow cd_reward_box
    {
        set { this.m_CDRewardBox = value; }
    }

    #endregion アクセサ


    #region static系

    /// <summary>
    /// Instantiates the window prefab and runs the private Init; the caller's callback receives the
    /// window result when the window closes.
    /// </summary>
    public static ChallengeDungeonRewardBagWindow Create(System.Action<GameConstants.WindowResult> res, int in_floor_no)
    {
        ChallengeDungeonRewardBagWindow window = CommonApi.CreateUi( "DA9D383B", "5408802F" ).GetComponent<ChallengeDungeonRewardBagWindow>();

        window.Init(res, in_floor_no);

        return window;
    }

    /// <summary>
    /// Stores the callback, creates the reward box for the given floor with this window as its
    /// owner, and builds the focus groups. The rows and category bars are created later, in Start,
    /// so CategoryBarCreate and UpdateFocus refresh the focus lists afterwards.
    /// </summary>
    private void Init(System.Action<GameConstants.WindowResult> res, int in_floor_no)
    {
        m_Result = res;

        m_CDRewardBox = ChallengeDungeonRewardBoxWindow.Create( this, in_floor_no );

        SetFocus();
    }

    #endregion static系

    #region MonoBehaviourオーバーライド系

    protected override void Awake()
    {
        base.Awake();

        // Hides the main UI while this window is up.
        UIManager.MainUIVisible = false;

        m_BarList = new List<ItemInfoBar>();

        m_TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.BAG_WINDOW_TITLE_LABEL );
        m_CategoryButtonLabel.text = m_CategoryNames[0];
        m_CloseButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.WINDOW_BUTTON_CLOSE );
        m_WeightTextLabel.text = StringTable.GetStringTable( StringTable.TableData.BAG_WINDOW_WEIGHT_LABEL );
        m_FrameTextLabel.text = StringTable.GetStringTable( StringTable.TableData.BAG_WINDOW_FRAME_LABEL );
        m_CategoryTextLabel.text = StringTable.GetStringTable( StringTable.TableData.CHAT_CATEGORY_LABEL );

        // Slots stay null until CategoryBarCreate runs in Start, which is why GetCatFocusObjList
        // skips null entries.
        m_CategoryBarArray = new CategoryBar[m_CategoryNames.Length];

        m_FullCollider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0);
        m_FullCollider.enabled = false;

        Vector3 temp_v = transform.localPosition;

        // Places the window near the left edge: with a UI root 960 wide, x becomes -480 + 265 =
        // -215.
        transform.localPosition = new Vector3(-GameSystemBase.UIRootWidth * 0.5f + 265.0f, temp_v.y, 0.0f);

        // The page control calls back into UpdateBar with the 1-based page number when the page
        // changes.
        m_BarPageCtrl.UpdateFunc = (int page) =>
        {
            this.UpdateBar(page);
        };

        m_WeaponUniqueInfoList = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
        m_ClothUniqueInfoList = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();

        m_BarPrefab = Resources.Load("UI/ChatWindow/MessageBaseBar") as GameObject;

        m_ItemInfoList = new List<List<InventoryListResponsePacket.Bag>>();

        // Creates one empty list per category, so Init and UpdateBar can index any category.
        for (int i = 0; i < m_CategoryNames.Length; i++)
            m_ItemInfoList.Add(new List<InventoryListResponsePacket.Bag>());
    }

    /// <summary>
    /// Runs after Create has returned, so the reward box and focus groups already exist. The
    /// category bars and rows are built before the first data load because UpdateBar indexes
    /// m_BarList.
    /// </summary>
    private IEnumerator Start()
    {
        m_BarPageCtrl.NowPage = 1;

        CategoryBarCreate();

        CreateBar();

        m_TweenScale.enabled = false;
        // The category menu starts closed: its tween is stopped and reset, its blocking collider
        // is off, and after one frame its object is hidden.
        m_TweenScale.Reset(false);

        m_FullCollider.enabled = false;

        yield return null;

        CommonApi.SetActiveRecursively(m_TweenScale.gameObject, false);

        // Nested coroutine, so Start finishes only after the data load in Init completes.
        yield return Init();
    }

    #endregion

    #region PublicMethod

    /// <summary>
    /// Reports OK to the caller, then destroys the reward box and this window. m_Result must have
    /// been set through Create.
    /// </summary>
    public void DestroyObj()
    {
        m_Result( GameConstants.WindowResult.OK );

        Destroy( m_CDRewardBox.gameObject );
        Destroy( this.gameObject );
    }

    #endregion PublicMethod

    /// <summary>
    /// 全リスト 要素の初期化
    /// </summary>
    private void AllListClear()
    {
        // Empties every cached list so that a reload starts from nothing instead of appending to
        // the previous load's items and details.
        m_WeaponUniqueInfoList.Clear();
        m_ClothUniqueInfoList.Clear();

        for (int i = 0; i < m_CategoryNames.Length; i++)
            m_ItemInfoList[i].Clear();
    }

    /// <summary>
    /// Loads the inventory and then the equip list, showing a connecting dialog while it waits. It
    /// then filters and sorts the items and redraws the current page. It runs from Start and again
    /// after a YES result in SelectExec.
    /// </summary>
    public IEnumerator Init()
    {
        int total_weight = 0;

        CommonUtilBase.CreateConnectDialog();

        AllListClear();

        DraggablePanelReset();

        #region インベントリ情報リクエスト

        yield return CommonApi.GetInventoryItemListStart(
                inventory =>
                {
                    // The full bag goes into ALL_ITEM first. The loop below prunes that list in
                    // place and copies the kept items into the other categories.
                    m_ItemInfoList[(int) ItemBagUIManager.ItemCategory.ALL_ITEM].AddRange(inventory.inBag);

                    // Shows used slots over total slots, joined by the table's slash string.
                    m_FrameLabel.text = inventory.inBagItemCount +
                        StringTable.GetStringTable( StringTable.TableData.SLASH ) +
                        inventory.inBagFrameCount;
                });

        #endregion インベントリ情報リクエスト

        #region ビルド情報リクエスト

        // The equip list must arrive before the loop below, which reads its equipped and avatar id
        // arrays.
        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(
                equipList => { m_EQListPacket = equipList; },
                new EquipListRequestPacket());

        #endregion ビルド情報リクエスト

        CommonUtilBase.DeleteConnectDialog();

        List<InventoryListResponsePacket.Bag> all_list = m_ItemInfoList[(int) ItemBagUIManager.ItemCategory.ALL_ITEM];

        // Items are removed from all_list while it is walked. Each removal is followed by i--, so
        // the next item, which shifts into the same index, is not skipped.
        for (int i = 0; i < all_list.Count; i++)
        {
            InventoryListResponsePacket.Bag bag = all_list[i];

            ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);

            // Weight is summed before any filtering, so equipped and locked items still count. For
            // example, an item of weight 3 held 4 times adds 12.
            total_weight += element.weight * bag.itemCount;

            // Weapons and cloths whose unique number is in inEquipItemList are dropped from every
            // list.
            if (element.itemKind == ItemKindDefine.WEAPON || element.itemKind == ItemKindDefine.CLOTH)
            {
                if (System.Array.FindIndex(m_EQListPacket.inEquipItemList, id => (bag.itemUniqueNo == id)) >= 0)
                {
                    all_list.Remove(bag);
                    i--;
                    continue;
                }
            }
            else if (element.itemKind == ItemKindDefine.RING || element.itemKind == ItemKindDefine.DECORATION)
            {
                // Rings and decorations are checked against avatarItemList instead.
                if (System.Array.FindIndex(m_EQListPacket.avatarItemList, id => (bag.itemUniqueNo == id)) >= 0)
                {
                    all_list.Remove(bag);
                    i--;
                    continue;
                }
            }

            // Locked items are kept out of every category, ALL_ITEM included.
            if (bag.locked)
            {
                all_list.Remove(bag);
                i--;
                continue;
            }

            // Kinds not named here stay only in ALL_ITEM.
            switch (element.itemKind)
            {
                case ItemKindDefine.POISON:
                    m_ItemInfoList[(int) ItemBagUIManager.ItemCategory.POISON_ITEM].Add(bag);
                    break;

                case ItemKindDefine.WEAPON:
                    m_ItemInfoList[(int) ItemBagUIManager.ItemCategory.WEAPON_ITEM].Add(bag);
                    // Gets the weapon's details through CommonUtil and stores them by unique
                    // number for UpdateBar to read.
                    CommonUtil.GetWeaponUniqueInfoNotSever(bag,
                        weapon => { m_WeaponUniqueInfoList.Add(weapon.wepPacket.inUniqueNo, weapon); },
                        true);
                    break;

                case ItemKindDefine.CLOTH:
                    m_ItemInfoList[(int) ItemBagUIManager.ItemCategory.CLOTH_ITEM].Add(bag);
                    // Does the same for cloths, into the cloth dictionary.
                    CommonUtil.GetClothUniqueInfoNotSever(bag,
                        cloth => { m_ClothUniqueInfoList.Add(cloth.clothPacket.inUniqueNo, cloth); },
                        true);
                    break;

                case ItemKindDefine.BROOCH:
                    m_ItemInfoList[(int) ItemBagUIManager.ItemCategory.BROOCH_ITEM].Add(bag);
                    break;

                case ItemKindDefine.RING:
                    m_ItemInfoList[(int) ItemBagUIManager.ItemCategory.RING_ITEM].Add(bag);
                    break;

                case ItemKindDefine.DECORATION:
                    m_ItemInfoList[(int) ItemBagUIManager.ItemCategory.DECORATION_ITEM].Add(bag);
                    break;
            }
        }

        // Shows carried weight over the player's maximum weight.
        m_WeightLabel.GetComponent<UILabel>().text = total_weight +
            StringTable.GetStringTable( StringTable.TableData.SLASH ) +
            PlayerController.inst.playerStatus.maxWeight;

        // Redraws using the selected category and the current page.
        BarInit();
    }

    /// <summary>
    /// Computes the page count for the selected category and clamps the current page to it. For
    /// example, 0 items gives 1 page, 25 items gives 2 + 1 = 3, and 10 items gives 10 / 10 + 1 = 2,
    /// reduced to 1 below.
    /// </summary>
    private void BarInit()
    {
        int max_page;
        int count = m_ItemInfoList[(int) m_CategoryIndex].Count;

        max_page = (count / MAX_BAR_COUNT) + 1;

        // An exact multiple of the page size would otherwise add an empty last page. A count of
        // zero keeps one page so that the empty list still shows.
        if (max_page != 1 && (count % MAX_BAR_COUNT) == 0)
            --max_page;

        m_BarPageCtrl.MaxPage = max_page;

        // Keeps the page valid when the list shrinks, for example after a reload that removed
        // items.
        if (m_BarPageCtrl.NowPage > max_page)
            m_BarPageCtrl.NowPage = max_page;

        UpdateBar(m_BarPageCtrl.NowPage);
    }

    /// <summary>
    /// Fills the ten pooled rows with one page of items. Page 2 shows items 10 to 19 of the
    /// selected category, and rows past the end are hidden.
    /// </summary>
    private void UpdateBar(int nowPage)
    {
        int start = (nowPage - 1) * MAX_BAR_COUNT;

        List<InventoryListResponsePacket.Bag> categoryItems = m_ItemInfoList[(int) m_CategoryIndex];

        int i;

        for (i = 0; i < MAX_BAR_COUNT; i++)
        {
            if (i + start >= categoryItems.Count)
            {
                m_BarList[i].gameObject.SetActive(false);
                continue;
            }

            InventoryListResponsePacket.Bag census = categoryItems[start + i];

            m_BarList[i].gameObject.SetActive(true);
            m_BarList[i].SetBag(census);

            ItemElement element = m_BarList[i].Element;

            bool equipFlag;

            // Chooses the mark beside the name: a red E for an equipped weapon or cloth, an A for
            // a ring or decoration on the avatar, a blue S for a poison item that is in a
            // shortcut, and no mark otherwise.
            switch (element.itemKind)
            {
                case ItemKindDefine.WEAPON:
                case ItemKindDefine.CLOTH:
                    m_BarList[i].SetLabel(element.jpName, string.Empty);

                    equipFlag = System.Array.FindIndex(m_EQListPacket.inEquipItemList, id => (census.itemUniqueNo == id)) >= 0;
                    m_BarList[i].SetEquipMark(equipFlag, "E", new Color32(255, 0, 0, 255), new Color32(0, 0, 0, 255));

                    // Uses the record that Init stored under the same unique number.
                    if (element.itemKind == ItemKindDefine.WEAPON)
                        m_BarList[i].SetWeaponInfo(m_WeaponUniqueInfoList[census.itemUniqueNo]);
                    else
                        m_BarList[i].SetArmorInfo(m_ClothUniqueInfoList[census.itemUniqueNo]);
                    break;

                case ItemKindDefine.RING:
                case ItemKindDefine.DECORATION:
                    m_BarList[i].SetLabel(element.jpName, string.Empty);

                    equipFlag = System.Array.FindIndex(m_EQListPacket.avatarItemList, id => (census.itemUniqueNo == id)) >= 0;
                    m_BarList[i].SetEquipMark(equipFlag, "A", new Color32(255, 0, 0, 255), new Color32(0, 0, 0, 255));
                    break;

                default:
                    // Only poison items whose isShortCut is above zero are checked against the
                    // character's shortcuts.
                    if (element.itemKind == ItemKindDefine.POISON && element.isShortCut > 0)
                    {
                        bool sFlag = ShortCutManager.m_inst.myCharaShortcut.IsShortCut(census.itemUniqueNo);

                        m_BarList[i].SetLabel(element.jpName, string.Empty);
                        m_BarList[i].SetEquipMark(sFlag, "S", new Color32(0, 200, 255, 255), new Color32(0, 0, 255, 255));
                    }
                    else
                    {
                        m_BarList[i].SetLabel(element.jpName, string.Empty);
                        m_BarList[i].SetEquipMark(false, string.Empty, Color.white, Color.white);
                    }
                    break;
            }
        }

        // For an empty category, the first row is shown in its off mode instead of leaving the
        // list blank.
        if (categoryItems.Count <= 0)
        {
            m_BarList[0].gameObject.SetActive(true);
            m_BarList[0].SetOffMode();
        }

        // Lays out the rows and snaps the scroll panel back to its default position and clip
        // range, with the spring off, so each page starts at the top.
        m_BarGrid.Reposition();
        m_DraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
        m_DraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
        m_DraggablePanel.DisableSpring();

        // Rows that were just shown or hidden change the focusable set, so the focus group is
        // refreshed after every redraw.
        UpdateFocus();
    }

    /// <summary>
    /// Creates the fixed pool of rows under the grid. Each row drags with the panel and reports
    /// selection to SelectExec by name, and each starts hidden until UpdateBar fills it.
    /// </summary>
    private void CreateBar()
    {
        for (var i = 0; i < MAX_BAR_COUNT; i++)
        {
            GameObject barObj = ChatWindowExec.CreatePreUI(m_BarPrefab, m_BarGrid.transform);

            var dragContents = barObj.AddComponent<UIDragPanelContents>();
            dragContents.draggablePanel = m_DraggablePanel;

            ItemInfoBar infoBar = barObj.GetComponent<ItemInfoBar>();

            infoBar.WindowHalfSize = 200;

            infoBar.SetEventReceiver(this.gameObject, SELECT_METHOD_NAME);

            infoBar.SetEquipMark(false, string.Empty, Color.white, Color.white);
            barObj.SetActive(false);

            m_BarList.Add(infoBar);
        }

        m_BarGrid.Reposition();
    }

    /// <summary>
    /// Hides both windows while a destroy-count window is open for the chosen item. Its callback
    /// shows them again, and only a YES result reloads the bag and refreshes the reward box.
    /// </summary>
    private void SelectExec(InventoryListResponsePacket.Bag bag)
    {
        m_CDRewardBox.gameObject.SetActive( false );
        this.gameObject.SetActive( false );

        EvolutionItemCountWindow window =
                EvolutionItemCountWindow.Create(res =>
                                           {
                                               m_CDRewardBox.gameObject.SetActive( true );
                                               this.gameObject.SetActive( true );

                                               if ( res == GameConstants.WindowResult.YES )
                                               {
                                                   StartCoroutine( Init() );
                                                   m_CDRewardBox.infoUpdate();
                                               }
                                           },
                                           bag,
                                           EvolutionItemCountWindow.Type.Destroy);

        Vector3 wind_pos = window.transform.localPosition;

        // Moves the new window to z = 0 and keeps its x and y.
        window.transform.localPosition = new Vector3(wind_pos.x, wind_pos.y, 0);
    }

    public void DraggablePanelReset()
    {
        m_DraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
        m_DraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
    }

    /// <summary>
    /// Builds one category bar per name under the category grid; each bar calls CategorySort on
    /// this window when it is selected.
    /// </summary>
    public void CategoryBarCreate()
    {
        var categoryBarPrefab = Resources.Load("UI/ChatWindow/CategoryBar") as GameObject;

        for (int i = 0; i < m_CategoryBarArray.Length; i++)
        {
            m_CategoryBarArray[i] =
                ChatWindowExec.CreatePreUI(categoryBarPrefab, m_CategoryGrid.transform).GetComponent<CategoryBar>();

            m_CategoryBarArray[i].CategoryNo = i;
            m_CategoryBarArray[i].CategoryName = m_CategoryNames[i];

            m_CategoryBarArray[i].transform.localPosition = Vector3.zero;
            m_CategoryBarArray[i].transform.localScale = Vector3.one;

            m_CategoryBarArray[i].eventReceiver = this.gameObject;
            m_CategoryBarArray[i].callWhenSelected = EVENT_METHOD_NAME;

            m_CategoryBarArray[i].transform.parent = m_CategoryGrid.transform;
        }

        m_CategoryGrid.Reposition();

        // SetFocus ran before these bars existed, so the category focus group receives them now if
        // it has been created.
        if ( m_CatFocusCom != null )
            m_CatFocusCom.SetParts( GetCatFocusObjList(), true );
    }

    /// <summary>
    /// Switches the shown category, closes the open menu through the toggle in CategoryOpen, and
    /// shows the first page of the new category.
    /// </summary>
    private void CategorySort(CategoryBar bar)
    {
        m_CategoryButtonLabel.text = bar.CategoryName;
        m_CategoryIndex = (ItemBagUIManager.ItemCategory) bar.CategoryNo;

        m_DraggablePanel.DisableSpring();

        DraggablePanelReset();
        CategoryOpen();

        m_BarPageCtrl.NowPage = 1;
        BarInit();
    }

    /// <summary>
    /// Toggles the category menu: the tween plays the other way and the full-screen collider flips,
    /// so two calls open and then close the menu. Category key focus follows the collider's state.
    /// </summary>
    public void CategoryOpen()
    {
        CommonApi.SetActiveRecursively(m_TweenScale.gameObject, true);

        m_TweenScale.Toggle();

        m_FullCollider.enabled = !m_FullCollider.enabled;

        if (m_CatFocusCom != null)
            m_CatFocusCom.enabled = m_FullCollider.enabled;
    }

    /// <summary>
    /// After an opening toggle the collider is on, so nothing changes. After a closing toggle every
    /// category bar is deactivated.
    /// </summary>
    public void CategotyTweenEnd()
    {
        if (m_FullCollider.enabled)
            return;

        var category_bar = m_CategoryBarArray;

        for (int i = 0; i < category_bar.Length; i++)
        {
            CategoryBar bar = category_bar[i];
            CommonApi.SetActiveRecursively(bar.gameObject, false);
        }

    }

    /// <summary>
    /// Dispatches clicks by the clicked object's name; both category button names toggle the menu.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string name = component.name;

        if ( name == null )
            return;

        if (string.Compare(name, "CloseButton") == 0)
            CloseButtonTask();

        if (string.Compare(name, "CategoryButtonTop") == 0)
            CategoryOpen();

        if (string.Compare(name, "CategoryOpenButton") == 0)
            CategoryOpen();
    }

    /// <summary>
    /// Reports CLOSE_ONLY rather than OK, then destroys the reward box and this window. Subclasses
    /// can override this.
    /// </summary>
    protected virtual void CloseButtonTask()
    {
        m_Result(GameConstants.WindowResult.CLOSE_ONLY);

        Destroy( m_CDRewardBox.gameObject );
        Destroy( this.gameObject );
    }

    /// <summary>
    /// The back key closes the window unless an overlay panel is present.
    /// </summary>
    public override void OnBackKey()
    {
        if ( OverlayUiPanelControl.isExist )
            return;

        CloseButtonTask();
    }

    /// <summary>
    /// このウィンドウをフォーカスの世界に落とし込みます
    /// </summary>
    public void SetFocus()
    {
        // Builds two focus groups. The main group holds this window's controls followed by the
        // reward box's controls. The category group holds the category bars and starts disabled.
        List<GameObject> focus_obj_list =
        new List<GameObject>();

        focus_obj_list.AddRange( GetFocusObjList() );
        focus_obj_list.AddRange( m_CDRewardBox.GetFocusObjList() );

        m_FocusCom =
        UIFocusableComponent.CreateAndSetFocus(
            focus_obj_list.ToArray(),
            UIFocusableComponent.OperationMode.RESTORE,
            this.gameObject );

        // ここでのみ処理が変更なので実装
        m_FocusCom.onSubmitKeyAction =
        (focusedObject) =>
        {
            // Submitting on an object named BagItemBar turns category focus on.
            if ( focusedObject != null )
            if ( focusedObject.name == "BagItemBar" )
                m_CatFocusCom.enabled = true;
        };

        m_CatFocusCom = UIFocusableComponent.CreateAndSetFocus(
                            GetCatFocusObjList().ToArray(),
                            UIFocusableComponent.OperationMode.RESTORE,
                            this.gameObject );

        // ここでのみ処理が変更なので実装
        m_CatFocusCom.onSubmitKeyAction =
        (focusedObject) =>
        {
            // Submitting while category focus is on turns it off again.
            if ( focusedObject != null )
            if ( m_CatFocusCom.enabled == true )
                m_CatFocusCom.enabled = false;
        };

        m_CatFocusCom.enabled = false;
    }

    /// <summary>
    /// フォーカスを更新します
    /// AllListClearメソッド実行時に呼び出してください
    /// </summary>
    public void UpdateFocus()
    {
        // Refreshes the main group with the current rows and the reward box's controls, in the
        // same order SetFocus used.
        List<GameObject> focus_obj_list =
        new List<GameObject>();

        focus_obj_list.AddRange( GetFocusObjList() );

        focus_obj_list.AddRange( m_CDRewardBox.GetFocusObjList() );

        if ( m_FocusCom != null )
            m_FocusCom.SetParts( focus_obj_list, false );
    }

    /// <summary>
    /// The list order is the focus order: category button, the ten rows (hidden ones included),
    /// page controls, then close button.
    /// </summary>
    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        focusObjs.Add( m_CategoryButtonLabel.transform.parent.gameObject );

        foreach ( var sub_obj in m_BarList )
            focusObjs.Add( sub_obj.gameObject );

        focusObjs.AddRange( m_BarPageCtrl.GetFocusObjList() );

        focusObjs.Add( m_CloseButtonLabel.transform.parent.gameObject );

        return focusObjs;
    }

    /// <summary>
    /// Skips null slots, which are all of them before CategoryBarCreate runs.
    /// </summary>
    private List<GameObject> GetCatFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        var category_bar = m_CategoryBarArray;

        for ( int i = 0; i < category_bar.Length; i++ )
        {
            CategoryBar bar = category_bar[i];

            if ( bar != null )
                focusObjs.Add( bar.gameObject );
        }

        return focusObjs;
    }
}
