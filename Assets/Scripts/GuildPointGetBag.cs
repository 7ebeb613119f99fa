/*
 * A paged item list for choosing an item on the guild-point screen, with a detail panel
 * (GuildPointGetDetail) showing the chosen one. Init fetches the hero's equipment and then either
 * the bag or the garage, drops equipped, locked and paid items, sorts the rest into per-category
 * lists and waits for the weapon and armor detail lookups. CreateExec then builds up to ten bars
 * for the current category and page. Category tabs, page buttons, the page number field and the
 * bag/garage toggle all reset the selection and rebuild the bars through CreateExec. Two focus
 * groups, one for the main controls and one for the category tabs, handle key navigation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildPointGetBag : UiPanelControl
{
    [SerializeField] UILabel m_TitleLabel;
    [SerializeField] UILabel m_CategoryButtonLabel;
    [SerializeField] UILabel m_CloseButtonLabel;
    [SerializeField] UILabel m_WeightLabel;
    [SerializeField] UILabel m_CategoryTextLabel;
    [SerializeField] UILabel m_PageLabel;
    [SerializeField] UILabel m_BagNameLabel;
    [SerializeField] UILabel m_BagButtonLabel;
    [SerializeField] InputCheck m_PageInput;
    [SerializeField] UIGrid m_BarGrid;
    [SerializeField] UIDraggablePanel m_DraggablePanel;

    List<ItemInfoBar> m_BarList;
    GameObject m_BarPrefab;

    /// <summary>
    /// Page size: how many ItemInfoBar rows CreateExec builds per page.
    /// </summary>
    readonly int MAX_BAR_COUNT = 10;

    /// <summary>
    /// Names are passed as strings to the bars, which call back into SelectExec and CategorySort by
    /// name, so renaming those methods means changing these strings too.
    /// </summary>
    readonly string SELECT_METHOD_NAME = "SelectExec";  // 選択ボタンのメソッド
    readonly string EVENT_METHOD_NAME = "CategorySort";  // カテゴリ変更イベントのメソッド

    /// <summary>
    /// Both page values are 1-based; CreateExec keeps m_NumPage between 1 and m_PageMax, and
    /// m_PageMax is never below 1.
    /// </summary>
    int m_PageMax = 1;
    int m_NumPage = 1;

    // カテゴリの名前
    readonly string[] m_CategoryNames = new string[]
    {
        StringTable.GetStringTable(StringTable.TableData.ItemBagCategoryAll),
        StringTable.GetStringTable(StringTable.TableData.ItemBagCategoryConsume),
        StringTable.GetStringTable(StringTable.TableData.ItemBagCategoryWeapon),
        StringTable.GetStringTable(StringTable.TableData.ItemBagCategoryArmor),
        StringTable.GetStringTable(StringTable.TableData.ItemBagCategoryMaterial),
        StringTable.GetStringTable(StringTable.TableData.ItemBagCategoryEtc),
        StringTable.GetStringTable(StringTable.TableData.ItemBagCategoryKey),
    };

    // アイテムの情報(装備したアイテムの情報を取得する際に使用する)
    // (リスト：0 全アイテム / 1 消費アイテム / 2 武器 / 3 防具 / 4 素材 / 5 その他 / 6 鍵)
    List<List<InventoryListResponsePacket.Bag>> m_ItemInfoList;

    [SerializeField] UIGrid m_CategoryGrid;
    [SerializeField] TweenScale m_TweenScale;           // カテゴリのタブ
    [SerializeField] BoxCollider m_FullCollider;
    /// <summary>
    /// Indexes m_ItemInfoList through an int cast, so the enum value must match the list order set
    /// up in Init.
    /// </summary>
    ItemBagUIManager.ItemCategory m_CategoryIndex = 0;

    CategoryBar[] m_CategoryBarArray;

    SpringPosition m_SpringPos = null;

    // パネルの初期位置
    readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15f, 0f, -1f);
    /// <summary>
    /// Restored by DraggablePanelReset so that every rebuilt page starts scrolled to the top.
    /// </summary>
    readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 500f, 400f);

    public UIFocusableComponent FocusCom { get { return m_MainFocus; } }

    /// <summary>
    /// Normal reads the hero's bag in Init and Garage reads the storage; the bag button flips
    /// between them.
    /// </summary>
    public bool isBagInventory { get { return m_InventoryType == InventoryType.Normal; } }
    public bool isGarageInventory { get { return m_InventoryType == InventoryType.Garage; } }

    // 選択したバック
    InventoryListResponsePacket.Bag? m_SelectBag;

    // 武器情報
    CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos> m_WeaponUniqueInfoList;

    // 防具情報
    CompactDictionary<long, CommonUtilBase.ClothUniqueInfos> m_ClothUniqueInfoList;

    // ヒーローの装備情報
    EquipListResponsePacket m_EQListPacket = null;

    /// <summary>
    /// Set by Create and invoked with Back just before the panel destroys itself.
    /// </summary>
    System.Action<GuildManager.Result> m_Result;
    GuildPointGetDetail m_GuildPointGetDetail;

    InventoryType m_InventoryType;
    // 武器情報
    public CommonUtilBase.WeaponUniqueInfos GetWeaponUniqueInfo(long id)
    {
        // Filled asynchronously in Init and keyed by the weapon's unique number; read it only
        // after Init has finished waiting for the lookups.
        return m_WeaponUniqueInfoList[id];
    }
    // 防具情報
    public CommonUtilBase.ClothUniqueInfos GetClothUniqueInfo(long id)
    {
        return m_ClothUniqueInfoList[id];
    }

    // 装備中の武器情報を取得する関数
    public InventoryListResponsePacket.Bag? GetEquipWeaponInfo()
    {
        // Scans the weapon list (index 2) and returns the first item whose unique number appears
        // in any equipped slot, or null if none does or the list is empty.
        InventoryListResponsePacket.Bag? ret = null;

        foreach (var it in m_ItemInfoList[2])
        {
            if (IsWeaponEquip(it.itemUniqueNo))
            {
                ret = it;
                break;
            }
        }

        return ret;
    }

    // 装備中の防具情報を取得する関数
    public InventoryListResponsePacket.Bag? GetEquipArmorInfo(EquipSite site)
    {
        // Unlike the weapon check, this compares only the slot picked by site, so site must be a
        // valid index into inEquipItemList.
        InventoryListResponsePacket.Bag? ret = null;

        foreach (var it in m_ItemInfoList[3])
        {
            if (m_EQListPacket.inEquipItemList[(int)site] == it.itemUniqueNo)
            {
                ret = it;
                break;
            }
        }

        return ret;
    }

    // 使用しているかどうかのチェック
    public bool IsWeaponEquip(long uid)
    {
        // Relies on m_EQListPacket, which is null until the first equipment response in Init has
        // arrived.
        return System.Array.FindIndex(m_EQListPacket.inEquipItemList, id => uid == id) >= 0;
    }


    /// <summary>
    /// Unity runs Awake while CreateUi instantiates the prefab, so m_Result is assigned after Awake
    /// but before Start and must not be used in Awake.
    /// </summary>
    public static GuildPointGetBag Create(System.Action<GuildManager.Result> res)
    {
        var ret = CommonApiBase.CreateUi(
            UiNameTable.UI_ROOT_NUM[(int)UIRootControl.BoardNum],
			"UI_GuildPointGetBag"
        ).GetComponent<GuildPointGetBag>();

        ret.m_Result = res;

        return ret;
    }

    protected override void Awake()
    {
        // Awake creates the lists, the detail panel and the focus groups, but no bars; category
        // bars are built in Start and item bars in Init.
        base.Awake();

        m_BarList = new List<ItemInfoBar>();
        m_BarPrefab = (GameObject)Resources.Load("UI/ItemInfoBar");

        m_WeaponUniqueInfoList = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
        m_ClothUniqueInfoList = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();

        // フルパネルの初期設定
        m_FullCollider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0f);
        // Sized to cover the whole UI root; it is enabled only while the category menu is open,
        // and CategoryOpen treats its state as the open flag.
        m_FullCollider.enabled = false;

        // ラベルの初期設定
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GuildPointChange);
        m_CategoryButtonLabel.text = m_CategoryNames[0];
        m_CategoryTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ItemBagCategorySortText);
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CommonClose);
        m_BagNameLabel.text = StringTable.GetStringTable(StringTable.TableData.ConfigUIKey);
        m_BagButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BuffSelect);

        // Slots stay null until CategoryBarCreate fills them in Start, which is why
        // GetCatFocusObjList skips nulls when SetFocus runs from Awake.
        m_CategoryBarArray = new CategoryBar[m_CategoryNames.Length];

        m_GuildPointGetDetail = GuildPointGetDetail.Create(this);

        m_ItemInfoList = new List<List<InventoryListResponsePacket.Bag>>();

        // One list per category name, seven in all, so the category lists share indexes with
        // m_CategoryNames and m_CategoryBarArray.
        for (int i = 0; i < m_CategoryNames.Length; ++i)
        {
            m_ItemInfoList.Add(new List<InventoryListResponsePacket.Bag>());
        }

        m_InventoryType = InventoryType.Normal;
        SetFocus();
        UIFocusManager.RequestFocus(m_MainFocus);
    }

    /// <summary>
    /// Runs as a coroutine: the tabs are built and the tween is stopped before the first Init, and
    /// the tab object is hidden only after Init completes.
    /// </summary>
    IEnumerator Start()
    {
        CategoryBarCreate();

        // アニメーションをとめる
        m_TweenScale.enabled = false;
        m_TweenScale.Reset(false);
        m_FullCollider.enabled = false;

        yield return Init();

        CommonUtilBase.SetActiveRecursively(m_TweenScale.gameObject, false);
    }

    // すべてのリストのクリア
    void AllListClear()
    {
        // Clearing the dictionaries matters on re-entry from the bag toggle, since the lookup
        // callbacks use Add and would otherwise meet keys already stored by the last run.
        for (int i = 0; i < m_CategoryNames.Length; ++i)
        {
            m_ItemInfoList[i].Clear();
        }

        m_WeaponUniqueInfoList.Clear();
        m_ClothUniqueInfoList.Clear();
    }

    // ========================================================
    // アイテムバックの情報を初期化する
    // ========================================================
    public IEnumerator Init()
    {
        // Weight is summed before the removals below, so equipped, locked and paid items still
        // count toward the displayed total.
        int weight = 0;

        m_SelectBag = null;
        AllListClear();

        // The connect dialog stays up for the whole load and is removed only after the bars are
        // built.
        CommonUtilBase.CreateConnectDialog();

        // ヒーローの装備情報
        yield return NetManager.inst.ExchangePacket<EquipListResponsePacket>(equipList =>
        {
            // The equipment response must arrive before the inventory loop, which reads its
            // equipped and avatar lists.
            m_EQListPacket = equipList;
        }, new EquipListRequestPacket()
        );

        if (m_InventoryType == InventoryType.Normal)
        {
            m_BagButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BuffSelect);

            // 所持アイテムの情報
            yield return CommonApi.GetInventoryItemListStart(inventory =>
            {
                m_ItemInfoList[(int)ItemBagUIManager.ItemCategory.All].AddRange(inventory.inBag);
            });
        }
        else
        {
            // 倉庫の場合の処理
            m_BagButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ContentsRoomStorage);

            yield return CommonApi.ListupGarageStart((bags, garageMax) =>
            {
                m_ItemInfoList[(int)ItemBagUIManager.ItemCategory.All].AddRange(bags);
            });
        }

        // Filters list 0 in place; each removal shifts later items down one index, so i is stepped
        // back to read the item that moved into slot i.
        ItemElement it;
        for (int i = 0; i < m_ItemInfoList[0].Count; ++i)
        {
            it = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ItemInfoList[0][i].itemNo);

            // Example: an item of weight 3 held as a stack of 5 adds 15.
            weight += it.weight * m_ItemInfoList[0][i].itemCount;

            // 装備アイテムを削除
            if (System.Array.FindIndex(m_EQListPacket.inEquipItemList, id => m_ItemInfoList[0][i].itemUniqueNo == id) >= 0 ||
                System.Array.FindIndex(m_EQListPacket.avatarItemList, id => m_ItemInfoList[0][i].itemUniqueNo == id) >= 0)
            {
                m_ItemInfoList[0].Remove(m_ItemInfoList[0][i]);
                i = i - 1;
                continue;
            }

            // ロックされているアイテムを削除
            if (m_ItemInfoList[0][i].locked)
            {
                m_ItemInfoList[0].Remove(m_ItemInfoList[0][i]);
                i = i - 1;
                continue;
            }

            // 課金アイテムを削除
            if (it.paymentValue > 0)
            {
                m_ItemInfoList[0].Remove(m_ItemInfoList[0][i]);
                i = i - 1;
                continue;
            }

            // カテゴリわけ
            switch (it.itemKind)
            {
                // Item kinds 1, 2, 3, 4, 6 and 7 go to a category list; any other kind stays only
                // in the All list.
                case 1:
                    // 消費品
                    m_ItemInfoList[(int)ItemBagUIManager.ItemCategory.Consumption].Add(m_ItemInfoList[0][i]);
                    break;

                case 2:
                    // 武器所か
                    m_ItemInfoList[(int)ItemBagUIManager.ItemCategory.Weapon].Add(m_ItemInfoList[0][i]);

                    // 武器の情報検索
                    StartCoroutine(CommonUtil.GetWeaponUniqueInfo(m_ItemInfoList[0][i], weapon =>
                    {
                        // The lookups run as separate coroutines and finish in any order; each
                        // callback adds one entry that the wait loop below counts.
                        m_WeaponUniqueInfoList.Add(weapon.wepPacket.inUniqueNo, weapon);
                    }));
                    break;

                case 3:
                    // 防具所か
                    m_ItemInfoList[(int)ItemBagUIManager.ItemCategory.Roomware].Add(m_ItemInfoList[0][i]);

                    // 防具の情報検索
                    StartCoroutine(CommonUtil.GetClothUniqueInfo(m_ItemInfoList[0][i], cloth =>
                    {
                        m_ClothUniqueInfoList.Add(cloth.clothPacket.inUniqueNo, cloth);
                    }));
                    break;

                case 4:
                    // 鍵
                    m_ItemInfoList[(int)ItemBagUIManager.ItemCategory.Key].Add(m_ItemInfoList[0][i]);
                    break;

                case 6:
                    // 素材
                    m_ItemInfoList[(int)ItemBagUIManager.ItemCategory.Material].Add(m_ItemInfoList[0][i]);
                    break;

                case 7:
                    // それ以外
                    m_ItemInfoList[(int)ItemBagUIManager.ItemCategory.Other].Add(m_ItemInfoList[0][i]);
                    break;
            }
        }

        // 重量の表示
        m_WeightLabel.GetComponent<UILabel>().text = weight + "/" + PlayerController.inst.playerStatus.maxWeight;

        // One detail entry is expected per item in lists 2 and 3, so equipNum is the total the two
        // dictionaries must reach.
        int equipNum = m_ItemInfoList[2].Count + m_ItemInfoList[3].Count;

        // 武器と防具の情報がそろうまで待つ
        while (equipNum != m_WeaponUniqueInfoList.Count + m_ClothUniqueInfoList.Count)
        {
            // Yields one frame at a time until the counts match, so CreateExec can read the
            // dictionaries without a missing key.
            yield return null;
        }

        // Each load starts on the All category; m_NumPage is kept and CreateExec clamps it to the
        // new page count.
        m_CategoryIndex = ItemBagUIManager.ItemCategory.All;
        m_CategoryButtonLabel.text = m_CategoryNames[0];  // カテゴリのセット

        CreateExec(m_ItemInfoList[(int)m_CategoryIndex]);

        CommonUtilBase.DeleteConnectDialog();

        DraggablePanelReset();

        // Refreshes the focus parts now that the bars exist, since SetFocus in Awake ran with an
        // empty bar list.
        m_MainFocus.SetParts(GetFocusObjList(), true);
        UIFocusManager.RequestFocus(m_MainFocus);
    }


    // 詳細情報生成
    void CreateExec(List<InventoryListResponsePacket.Bag> items)
    {
        // Old bars are destroyed first so the grid and the focus list hold only this page's rows.
        DeleteBar();

        // ページ数の計算
        m_PageMax = items.Count / MAX_BAR_COUNT;
        if (items.Count % MAX_BAR_COUNT > 0)
        {
            m_PageMax++;
        }
        if (m_PageMax == 0)
        {
            m_PageMax++;
        }

        if (m_NumPage > m_PageMax)
        {
            m_NumPage = m_PageMax;
        }

        // Example: page 3 of 23 items gives start 20 and barCount 3.
        int start = (m_NumPage - 1) * MAX_BAR_COUNT;
        int barCount = items.Count - start;
        if (barCount > MAX_BAR_COUNT)
        {
            barCount = MAX_BAR_COUNT;
        }

        for (int i = start; i < start + barCount; ++i)
        {
            // ItemInfoBarを作成する
            var barObject = ChatWindowExec.CreatePreUI(m_BarPrefab, m_BarGrid.transform);
            if (barObject == null)
            {
                continue;
            }

            // Added so that dragging a row scrolls the shared draggable panel.
            var contents = barObject.AddComponent<UIDragPanelContents>();
            contents.draggablePanel = m_DraggablePanel;

            var bar = barObject.GetComponent<ItemInfoBar>();

            // アイテム詳細のセット
            var item = items[i];
            var it = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);

            bar.WindowHalfSize = 200f;
            bar.SetBag(item);

            bar.SetEventReceiver(this.gameObject, SELECT_METHOD_NAME); // 選択決定メソッドを登録する

            // Weapons and armor show the equipped mark and their stored detail; kinds 6 and 7 show
            // the design mark from the avatar list; consumables with a shortcut flag show whether
            // they are set on the hero's shortcut bar.
            if (it.itemKind == 2 || it.itemKind == 3)
            {
                bool equip = System.Array.FindIndex(m_EQListPacket.inEquipItemList, id => item.itemUniqueNo == id) >= 0;

                bar.SetEquipMark(equip,
                                StringTable.GetStringTable(StringTable.TableData.CommonOfficeEquip),
                                new Color32(255, 0, 0, 255),
                                new Color32(0, 0, 0, 255));

                // 武器・防具の情報を登録する
                if (it.itemKind == 2)
                {
                    // Indexed by the item's unique number, so this depends on Init having stored
                    // an entry for every weapon in the list.
                    bar.SetWeaponInfo(m_WeaponUniqueInfoList[item.itemUniqueNo]);
                }
                else
                {
                    bar.SetArmorInfo(m_ClothUniqueInfoList[item.itemUniqueNo]);
                }
            }
            else if (it.itemKind == 6 || it.itemKind == 7)
            {
                bar.SetLabel(it.JpNameWithColor, string.Empty);

                bool equip = System.Array.FindIndex(m_EQListPacket.avatarItemList, id => item.itemUniqueNo == id) >= 0;

                bar.SetEquipMark(equip,
                                StringTable.GetStringTable(StringTable.TableData.ItemMarkDesign),
                                new Color32(255, 0, 0, 255),
                                new Color32(0, 0, 0, 255));
            }
            else if (it.itemKind == 1 && it.isShortCut > 0)
            {
                var shortCutData = ShortCutManager.m_inst.myCharaShortcut;
                var equip = shortCutData.IsShortCut(item.itemUniqueNo);

                bar.SetLabel(it.JpNameWithColor, string.Empty);

                bar.SetEquipMark(equip,
                            StringTable.GetStringTable(StringTable.TableData.ShortcutWindowQuickSetItem),
                            new Color32(0, 200, 255, 255),
                            new Color32(0, 0, 255, 255));
            }
            else
            {
                bar.SetLabel(it.JpNameWithColor, string.Empty);
                bar.SetEquipMark(false, string.Empty, Color.white, Color.white);
            }

            // リストに登録
            m_BarList.Add(bar);

            // 最初のアイテムを選択する
            if (!m_SelectBag.HasValue)
            {
                // Callers set m_SelectBag to null before rebuilding, so the first row of each new
                // page or category becomes the selection and fills the detail panel.
                SelectExec(item);
            }
        }

        // マークの描画
        PageLabelUpdate();

        // With items, the detail panel is reshown in case an earlier empty list hid it.
        if (items.Count > 0)
        {
            if (!m_GuildPointGetDetail.gameObject.activeInHierarchy)
            {
                m_GuildPointGetDetail.gameObject.SetActive(true);
            }

            m_BarGrid.Reposition();
        }
        else
        {
            // アイテムがないときは空のバーを表示する
            var barObject = ChatWindowExec.CreatePreUI(m_BarPrefab, m_BarGrid.transform);
            var bar = barObject.GetComponent<ItemInfoBar>();
            bar.SetOffMode();
            m_BarList.Add(bar);

            m_BarGrid.Reposition();
            // 詳細情報消す
            m_GuildPointGetDetail.gameObject.SetActive(false);
        }

        // Updates the focus parts to the new rows without the reset flag that Init passes.
        m_MainFocus.SetParts(GetFocusObjList(), false);
    }

    // 削除
    void DeleteBar()
    {
        // DestroyImmediate removes the rows at once; plain Destroy would leave them under the grid
        // until the end of the frame, when Reposition has already run.
        if (m_BarList != null)
        {
            for (int i = 0; i < m_BarList.Count; ++i)
            {
                DestroyImmediate(m_BarList[i].gameObject);
            }

            // すべてクリアにする
            m_BarList.Clear();
        }
    }

    // 選択
    void SelectExec(InventoryListResponsePacket.Bag bag)
    {
        // Also the target of the bars' SelectExec callback; each bar compares its own item with
        // the chosen unique number to set its background color.
        m_SelectBag = bag;

        m_GuildPointGetDetail.SetInfo(bag);

        foreach (var it in m_BarList)
        {
            it.BackColorCheck(bag.itemUniqueNo);
        }
    }

    // ページアップデート
    void PageUpdate(int in_page)
    {
        // ページが2以上なければ
        if (m_PageMax <= 1)
        {
            // With a single page there is nothing to move to, so the number field and the next and
            // previous buttons do nothing.
            return;
        }

        // SpringPosition is looked up lazily and disabled so a running spring cannot pull the
        // panel away from the position reset below.
        if (m_SpringPos == null)
        {
            m_SpringPos = m_DraggablePanel.GetComponent<SpringPosition>();
        }

        if (m_SpringPos != null)
        {
            m_SpringPos.enabled = false;
        }

        // 範囲外ならページを補正する
        int page = in_page;
        // Example: pressing Previous on page 1 asks for page 0, which is raised back to 1 and
        // rebuilds the same page.
        if (page < 1)
        {
            page = 1;
        }
        if (page > m_PageMax)
        {
            page = m_PageMax;
        }

        // 次のページ数をセット
        m_NumPage = page;

        // パネルの位置を修正
        DraggablePanelReset();

        // Clearing the selection makes CreateExec select the first row of the new page.
        m_SelectBag = null;
        CreateExec(m_ItemInfoList[(int)m_CategoryIndex]);
    }

    // ページラベルの描画
    void PageLabelUpdate()
    {
        // Called from CreateExec, so the label and the input field always show the clamped page.
        m_PageLabel.text = StringTable.GetStringTable(StringTable.TableData.ItemBagPageNo) + m_NumPage.ToString() + "/" + m_PageMax.ToString();
        m_PageInput.text = m_NumPage.ToString();
    }

    // ドラッグしてるパネルの位置のリセット
    public void DraggablePanelReset()
    {
        // Restores position and clip range together, since the scroll offset is stored in both.
        m_DraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
        m_DraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
    }

    // 分類作成関数
    public void CategoryBarCreate()
    {
        // Each bar is told to call CategorySort on this object with its own index, which
        // CategorySort casts to the category enum.
        GameObject barPrefab = (GameObject)Resources.Load("UI/CategoryBar");

        // 初期化
        for (int categoryNo = 0; categoryNo < m_CategoryBarArray.Length; ++categoryNo)
        {
            // バーを作成する
            m_CategoryBarArray[categoryNo] = ChatWindowExec.CreatePreUI(barPrefab, m_CategoryGrid.transform).GetComponent<CategoryBar>();

            m_CategoryBarArray[categoryNo].eventReceiver = this.gameObject;
            m_CategoryBarArray[categoryNo].CategoryName = m_CategoryNames[categoryNo];
            m_CategoryBarArray[categoryNo].CategoryNo = categoryNo;

            m_CategoryBarArray[categoryNo].callWhenSelected = EVENT_METHOD_NAME; // 選択決定メソッドを登録する

            m_CategoryBarArray[categoryNo].transform.parent = m_CategoryGrid.transform;
            m_CategoryBarArray[categoryNo].transform.localPosition = Vector3.zero;
            m_CategoryBarArray[categoryNo].transform.localScale = Vector3.one;
        }

        m_CategoryGrid.Reposition();

        // The category focus group is created in Awake with no tabs, so its parts are filled here
        // once the bars exist.
        m_CatFocus.SetParts(GetCatFocusObjList(), true);
    }

    // カテゴリ並び変える時のみ：基本ボタン表示はOnChildClickで
    void CategorySort(CategoryBar bar)
    {
        // Switching category always returns to page 1 and the first item, and closes the menu
        // through CategoryOpen's toggle.
        m_CategoryButtonLabel.text = bar.CategoryName;
        m_CategoryIndex = (ItemBagUIManager.ItemCategory)bar.CategoryNo;

        if (m_SpringPos == null)
        {
            m_SpringPos = m_DraggablePanel.GetComponent<SpringPosition>();
        }
        if (m_SpringPos != null)
        {
            m_SpringPos.enabled = false;
        }

        // カテゴリの画面を閉じる
        CategoryOpen();

        // パネルをリセット
        DraggablePanelReset();

        m_SelectBag = null;
        m_NumPage = 1;  // 最初のページを 1 に

        CreateExec(m_ItemInfoList[(int)m_CategoryIndex]);
    }

    // カテゴリを開けたり閉じたりする
    public void CategoryOpen()
    {
        // Each call flips the menu: the tween plays the other way and the full-screen collider
        // switches state.
        CommonUtilBase.SetActiveRecursively(m_TweenScale.gameObject, true);
        m_TweenScale.Toggle();
        m_FullCollider.enabled = !m_FullCollider.enabled;

        // The category focus group follows the collider, taking key focus while the menu is open
        // and releasing it when closed.
        m_CatFocus.enabled = m_FullCollider.enabled;

        if (m_CatFocus.enabled)
        {
            UIFocusManager.RequestFocus(m_CatFocus);
        }
        else
        {
            UIFocusManager.RemoveFocus(m_CatFocus);
        }
    }

    // カテゴリから戻したときに使う
    public void CategotyTweenEnd()
    {
        // Hides the tabs only when the collider shows the menu as closed.
        if (m_FullCollider.enabled == false)
        {
            var categoryBars = m_CategoryBarArray;

            for (int index = 0; index < categoryBars.Length; ++index)
            {
                var categoryBar = categoryBars[index];

                CommonUtilBase.SetActiveRecursively(categoryBar.gameObject, false);
            }
        }
    }

    // ====================================================
    // ボタンイベント
    // ====================================================
    public override void OnChildClick(GameObject component)
    {
        // Buttons are told apart by their GameObject name, so renaming a button in the prefab
        // breaks its case here.
        switch (component.name)
        {
            // The detail panel is a separate object made in Awake, so it is destroyed explicitly
            // along with this one.
            case "CloseButton":
                m_Result.Invoke(GuildManager.Result.Back);
                DestroyImmediate(m_GuildPointGetDetail.gameObject);
                DestroyImmediate(gameObject);

                break;


            // The category button and the back button both toggle, so either one opens a closed
            // menu and closes an open one.
            case "CategoryButton":
                CategoryOpen();
                break;

            case "BackButton":
                CategoryOpen();
                break;

            case "NextButton":

                // ページアップデート
                PageUpdate(m_NumPage + 1);

                break;

            case "PreviousButton":

                // ページアップデート
                PageUpdate(m_NumPage - 1);

                break;

            case "AllinarediepButton":  // 所持ボタンの場合
                // Flips between bag and garage and reloads everything through Init.
                m_InventoryType = (m_InventoryType == InventoryType.Normal) ? InventoryType.Garage : InventoryType.Normal;

                // カテゴリを閉じる
                m_TweenScale.enabled = false;
                // The menu is closed at once without the tween, so the collider and tab state
                // agree before the reload.
                m_TweenScale.Reset(false);
                CommonUtilBase.SetActiveRecursively(m_TweenScale.gameObject, false);
                m_FullCollider.enabled = false;

                StartCoroutine(Init());

                break;

            case "Background":
                break;

            case "CategoryInfoButton":
                break;
        }
    }

    // 通して入力するとき
    public override void OnChildSubmit(GameObject component)
    {
        switch (component.name)
        {
            case "NumberButton":
                // The typed text becomes a page number using 1 and m_PageMax as its bounds before
                // being written back to the field.
                m_NumPage = CommonUtilBase.StringToInt(1, m_PageMax, m_PageInput.text);
                m_PageInput.text = m_NumPage.ToString();

                // ページアップデート
                PageUpdate(m_NumPage);

                break;
        }
    }

    /// <summary>
    /// Same teardown as the close button: report Back, then destroy the detail panel and this
    /// panel.
    /// </summary>
    public override void OnBackKey()
    {
        m_Result.Invoke(GuildManager.Result.Back);
        DestroyImmediate(m_GuildPointGetDetail.gameObject);
        DestroyImmediate(gameObject);
    }

    #region FocusManagerer
    /// <summary>
    /// Both groups are created in SetFocus during Awake; FocusCom exposes the main one.
    /// </summary>
    UIFocusableComponent m_MainFocus = null;
    UIFocusableComponent m_CatFocus = null;

    void SetFocus()
    {
        // Submit on an item row passes focus to the detail panel, and submit on the category
        // button hands focus to the tab group.
        m_MainFocus = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Horizontal, this.gameObject);
        m_MainFocus.onSubmitKeyAction = (GameObject focusedObject) =>
        {
            if (focusedObject != null)
            {
                var name = focusedObject.name;

                // Rows are matched by the instantiated prefab's name, not by component type.
                if (name == "BarBase(Clone)")
                {
                    m_GuildPointGetDetail.FocusCom.SelectReset();
                    UIFocusManager.RequestFocus(m_GuildPointGetDetail.FocusCom);
                }
                else if (name == "CategoryButton")
                {
                    UIFocusManager.RequestFocus(m_CatFocus);
                    m_CatFocus.enabled = true;
                }
            }
        };

        // Submitting any tab hands focus back; the tab's own selection is handled through
        // CategorySort.
        m_CatFocus = UIFocusableComponent.CreateAndSetFocus(GetCatFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Horizontal, this.gameObject);
        m_CatFocus.onSubmitKeyAction = (GameObject focusedObject) =>
        {
            UIFocusManager.RemoveFocus(m_CatFocus);
            m_CatFocus.enabled = false;
        };

        // Starts disabled because the category menu is closed at first.
        m_CatFocus.enabled = false;
    }

    /// <summary>
    /// The list order sets the key navigation order: bag toggle, category button, the current rows,
    /// buy button, page field, next button, close button.
    /// </summary>
    List<GameObject> GetFocusObjList()
    {
        var focusObjList = new List<GameObject>();

        focusObjList.Add(m_BagButtonLabel.transform.parent.gameObject);
        focusObjList.Add(m_CategoryButtonLabel.transform.parent.gameObject);

        foreach (var it in m_BarList)
        {
            focusObjList.Add(it.gameObject);
        }

        // Found by child path, so these children must keep their names and place in the prefab.
        focusObjList.Add(transform.Find("BuyButton").gameObject);

        focusObjList.Add(m_PageInput.gameObject);
        focusObjList.Add(transform.Find("PageDrectionButtons/NextButton").gameObject);
        focusObjList.Add(m_CloseButtonLabel.transform.parent.gameObject);

        return focusObjList;
    }

    /// <summary>
    /// Returns only the tab bars already created; before CategoryBarCreate runs the list is empty.
    /// </summary>
    List<GameObject> GetCatFocusObjList()
    {
        var focusObjList = new List<GameObject>();

        var arr = m_CategoryBarArray;

        for (int i = 0; i < arr.Length; ++i)
        {
            var it = arr[i];
            if (it != null)
            {
                focusObjList.Add(it.gameObject);
            }
        }

        return focusObjList;
    }
    #endregion
}
