/*
 * Runs the equipment awakening flow from loading the player's data through selecting materials to
 * sending the awakening request. Create builds the UI object and stores the component in
 * m_Instance. Start then runs Init, which loads bag, warehouse, money and equipment data, creates
 * the select windows and wires their result callbacks, reads the constant tables, and opens
 * ArousalSelect. Each callback fills the shared ArousalItemData and calls ChangeWindowType to go
 * one step forward or back. Candidate lists are built from the bag and warehouse snapshots taken
 * in Init. FinalConfirmation starts ArousalTask, whose result screen always ends in Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装備覚醒マネージャー
/// </summary>
public class EquipArousalManager : MonoBehaviour
{
    /// <summary>ウィンドウ状態</summary>
    public enum WindowType
    {
        /// <summary>
        /// ChangeWindowType switches on these values. None hides the four panels without starting
        /// any coroutine.
        /// </summary>
        None,
        ArousalSelect,          // 装備覚醒用アイテム選択
        MaterialSelect,         // 強化に使用する装備選択
        StoneSelect,            // 覚醒吸収の石選択
        OptionSelect,           // 任意付与覚醒オーブ選択
        BoostItemSelect,        // 特別枠選択
        /// <summary>
        /// Confirmation asks an extra question only when the cost equipment is already awakened,
        /// then moves on to FinalConfirmation, which shows the last Yes/No dialog.
        /// </summary>
        Confirmation,           // 最終確認前
        FinalConfirmation,      // 最終確認
        /// <summary>
        /// ChangeWindowType does nothing for this value except pass straight on to Close.
        /// </summary>
        ArousalResutl,          // 結果表示
        Close,                  // 終了
    }

    /// <summary>覚醒用アイテムデータ</summary>
    public class ArousalItemData
    {
        /// <summary>
        /// Set together with the two packets below from the select menu's result. Every later step
        /// reads TargetItem.Value, so it must hold a value before MaterialSelect opens.
        /// </summary>
        public Nullable<InventoryListResponsePacket.Bag> TargetItem;                // 強化するアイテム
        public ItemInfoWeaponResponsePacket TargetItemWepPacket = null;             // 強化するアイテム
        public ItemInfoClothingResponsePacket TargetItemClothPacket = null;         // 強化するアイテム

        /// <summary>
        /// Set from the first entry of the material window's result. ArousalTask and
        /// ArousalItemConfirmationDialog both read CostItem.Value.
        /// </summary>
        public Nullable<InventoryListResponsePacket.Bag> CostItem;                  // 覚醒時に消費する装備
        public ItemInfoWeaponResponsePacket CostItemWepPacket = null;               // 増加用の武器
        public ItemInfoClothingResponsePacket CostItemClothPacket = null;           // 増加用の防具

        // 吸収用アイテム
        public List<Nullable<InventoryListResponsePacket.Bag>> StoneItem = new List<Nullable<InventoryListResponsePacket.Bag>>();

        // 覚醒用アイテム
        public List<Nullable<InventoryListResponsePacket.Bag>> OrbItem = new List<Nullable<InventoryListResponsePacket.Bag>>();

        // 特別枠アイテム
        public List<Nullable<InventoryListResponsePacket.Bag>> SpecialItem = new List<Nullable<InventoryListResponsePacket.Bag>>();

        // 吸収用アイテムスタック
        public List<AmountStackInfo> StoneItemStack
        {
            get
            {
                // Builds a new list on every read, with one entry of amount 1 per stone, keyed by
                // itemUniqueNo and kept in stored order. For stones with unique numbers 10 and 11
                // it gives [(10,1),(11,1)]. Every entry must hold a value, because item.Value
                // throws InvalidOperationException on an empty Nullable.
                List<AmountStackInfo> stacks = new List<AmountStackInfo>();
                foreach (Nullable<InventoryListResponsePacket.Bag> item in StoneItem)
                {
                    stacks.Add(new AmountStackInfo(item.Value.itemUniqueNo, 1));
                }

                return stacks;
            }
        }

        // 覚醒用アイテムスタック
        public List<AmountStackInfo> OrbItemStack
        {
            get
            {
                // Same shape as StoneItemStack. Each selected orb becomes its own entry with
                // amount 1, so the same item number appears as separate entries and is never
                // summed.
                List<AmountStackInfo> stacks = new List<AmountStackInfo>();
                foreach (Nullable<InventoryListResponsePacket.Bag> item in OrbItem)
                {
                    stacks.Add(new AmountStackInfo(item.Value.itemUniqueNo, 1));
                }

                return stacks;
            }
        }

        // 特別枠アイテムスタック
        public List<AmountStackInfo> SpecialItemStack
        {
            get
            {
                // FinalConfirmationDialog uses only the Count of this list to choose its message.
                // BoostItemSelect clears SpecialItem before adding, so the list holds at most one
                // entry from that path.
                List<AmountStackInfo> stacks = new List<AmountStackInfo>();
                foreach (Nullable<InventoryListResponsePacket.Bag> item in SpecialItem)
                {
                    stacks.Add(new AmountStackInfo(item.Value.itemUniqueNo, 1));
                }

                return stacks;
            }
        }

        /// <summary>情報のテキストを返す</summary>
        public string GetInfoText()
        {
            // Counts items by display name (jpName) so that repeated names print once with a
            // multiplier. The cost equipment is counted first, then the stones, then the orbs.
            string ret = string.Empty;
            CompactDictionary<string, int> dispItems = new CompactDictionary<string, int>();

            // 覚醒元の武器か防具
            ItemElement costItemEle = null;
            if (CostItem.HasValue)
            {
                // The looked-up ItemElement must exist, because its jpName is read without a null
                // check.
                costItemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(CostItem.Value.itemNo);
                dispItems.Add(costItemEle.jpName, 1);
            }

            // 覚醒石
            {
                ItemElement itemEle = null;
                foreach (Nullable<InventoryListResponsePacket.Bag> item in StoneItem)
                {
                    // Empty entries are skipped here, unlike in the stack properties, which read
                    // .Value on every entry.
                    if (!item.HasValue)
                        continue;

                    itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.Value.itemNo);
                    // The merge uses the display name, not the item number, so two different items
                    // that share a jpName are combined into one count.
                    if (dispItems.ContainsKey(itemEle.jpName))
                        dispItems[itemEle.jpName]++;
                    else
                        dispItems.Add(itemEle.jpName, 1);
                }
            }

            // 覚醒オーブ
            {
                ItemElement itemEle = null;
                foreach (Nullable<InventoryListResponsePacket.Bag> item in OrbItem)
                {
                    if (!item.HasValue)
                        continue;

                    itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.Value.itemNo);
                    if (dispItems.ContainsKey(itemEle.jpName))
                        dispItems[itemEle.jpName]++;
                    else
                        dispItems.Add(itemEle.jpName, 1);
                }
            }

            // 文字列に変換
            {
                // Example: cost equipment A, two stones named B and one orb named C produce
                // "A\nB×2\nC\n", with a line break after every line.
                foreach (KeyValuePair<string, int> item in dispItems.GetEnumerable())
                {
                    ret += item.Key;
                    // The "×n" suffix appears only when the count is 2 or more, so single items
                    // show just their name.
                    if (1 < item.Value)
                        ret += "×" + item.Value.ToString();
                    ret += "\n";
                }
            }

            return ret;
        }
    }

    #region 定数
    /// <summary>
    /// Base value for the awakening limits. IsMaterialEquip adds the target's arousal_count to it,
    /// and IsMaterialOrb adds the count to a literal 6.
    /// </summary>
    public const int AROUSAL_RELEASE_ITEM_RANK_MIN = 6;             // アイテム覚醒時に解除される最小ランク武器ランク
    #endregion

    #region メンバ変数
    private EquipArousalSelectMenu m_ArousalSelectMenu;             // 装備覚醒用アイテム選択
    private EquipArousalMaterialSelectInfo m_MaterialSelectInfo;     // 覚醒に使用する装備選択
    private EquipArousalMaterialSelectInfo m_StoneSelectInfo;         // 覚醒に使用する吸収石選択
    private EquipArousalMaterialSelectInfo m_OrbSelectInfo;         // 覚醒付与の覚醒オーブ選択
    private ItemSelectWindow m_BoostItemSelectWindow;               // 特別枠選択
    /// <summary>
    /// Bag snapshot loaded once in Init. FindBagItem and every candidate search read this array.
    /// ArousalTask refreshes only TargetItem, so this array is not updated afterwards.
    /// </summary>
    private InventoryListResponsePacket.Bag[] m_BagItemList;        // アイテム
    /// <summary>
    /// Warehouse snapshot from ListupGarageStart. The candidate searches scan it after the bag, so
    /// warehouse items come last in each list.
    /// </summary>
    private InventoryListResponsePacket.Bag[] m_WarehouseItems;     // 倉庫アイテム
    /// <summary>
    /// Money loaded once in Init and passed to each select window through SetArousalItem.
    /// </summary>
    private int m_MyMoney;                                          // 所持金
    private EquipListResponsePacket m_EqListPacket;                 // 装備リストパケット
    /// <summary>
    /// Filled in Init from the constant table, or 5 when the entry is missing.
    /// </summary>
    private int m_ArousalMAXCount;                                  // 最大覚醒回数
    private ItemEvolutionGroupDefList m_evoGrpList;                 // 進化元、進化先リスト

    // ロケーションによって1度しか読み込まない物
    public List<int> STONE_LEVEL_LIST;
    #endregion

    #region プロパティ
    /// <summary>
    /// Returns 0 until Init has read the constant table.
    /// </summary>
    public int arousalMaxCount
    {
        get { return this.m_ArousalMAXCount; }
    }

    // 所持しているアイテム
    public EquipListResponsePacket EquipList
    {
        get { return this.m_EqListPacket; }
    }

    // 進化元、進化先リスト
    public ItemEvolutionGroupDefList EvolutionGroupDefList
    {
        get
        {
            // Built lazily on first access and cached, so GetMaterialEquip builds the group list
            // only once per manager.
            if (null == this.m_evoGrpList)
                this.m_evoGrpList = ItemEvolutionGroupDefList.Create(GlobalResources.GLOBAL_RESOURCES);

            return this.m_evoGrpList;
        }
    }
    #endregion

    #region シングルトン
    public static EquipArousalManager m_Instance;
    /// <summary>インスタンス生成</summary>
    public static EquipArousalManager Create()
    {
        // An existing instance is handed to Destroy before the new UI object is created, and the
        // new component then becomes m_Instance.
        if (null != m_Instance)
            Destroy(m_Instance);

        GameObject obj = CommonApiBase.CreateUi(GameConstants.UI_AROUSAL_PATH, GameConstants.UI_AROUSAL);
        // The created prefab must carry an EquipArousalManager component. Start relies on
        // m_Instance having been set here.
        return (m_Instance = obj.GetComponent<EquipArousalManager>());
    }
    #endregion

    #region ウィンドウ状態に合わせてアクティブ切り替え
    /// <summary>
    /// Created fresh in Init and shared by every step. Each window's result callback writes its
    /// part, and ArousalTask reads all of it.
    /// </summary>
    public ArousalItemData m_ArousalData;              // 覚醒用のアイテムデータ

    /// <summary>ウィンドウ状態変更</summary>
    public void ChangeWindowType(WindowType type)
    {
        // Each case hides the panels it does not show. Steps that need a candidate list start a
        // coroutine and show their panel only in its callback, after the list is built.
        switch (type)
        {
            case WindowType.None:
                {
                    this.m_ArousalSelectMenu.gameObject.SetActive(false);
                    this.m_MaterialSelectInfo.gameObject.SetActive(false);
                    this.m_StoneSelectInfo.gameObject.SetActive(false);
                    this.m_OrbSelectInfo.gameObject.SetActive(false);
                }
                break;

            case WindowType.ArousalSelect:
                {
                    // All panels are hidden first, so nothing is visible while CheckPlayer waits
                    // on the server. The menu appears only if the level check passes; otherwise
                    // CheckPlayer closes the flow.
                    this.m_ArousalSelectMenu.gameObject.SetActive(false);
                    this.m_MaterialSelectInfo.gameObject.SetActive(false);
                    this.m_StoneSelectInfo.gameObject.SetActive(false);
                    this.m_OrbSelectInfo.gameObject.SetActive(false);

                    StartCoroutine(this.CheckPlayer(() => {
                        this.m_ArousalSelectMenu.gameObject.SetActive(true);
                        this.m_MaterialSelectInfo.gameObject.SetActive(false);
                        this.m_StoneSelectInfo.gameObject.SetActive(false);
                        this.m_OrbSelectInfo.gameObject.SetActive(false);
                    }));
                }
                break;

            case WindowType.MaterialSelect:
                {
                    // The material panel keeps its current visibility until GetMaterialEquip
                    // returns. The panel is then filled, shown and scrolled back to the top, in
                    // that order.
                    this.m_ArousalSelectMenu.gameObject.SetActive(false);
                    this.m_StoneSelectInfo.gameObject.SetActive(false);
                    this.m_OrbSelectInfo.gameObject.SetActive(false);

                    // Requires TargetItem to hold a value, because GetMaterialEquip reads
                    // arousalTargetItem.Value.
                    StartCoroutine(GetMaterialEquip((List<InventoryListResponsePacket.Bag> dst) => {
                        this.m_MaterialSelectInfo.SetDispItems(dst);
                        this.m_MaterialSelectInfo.gameObject.SetActive(true);
                        this.m_MaterialSelectInfo.ScrollReset();
                    }, this.m_ArousalData.TargetItem));
                }
                break;

            case WindowType.StoneSelect:
                {
                    this.m_ArousalSelectMenu.gameObject.SetActive(false);
                    this.m_MaterialSelectInfo.gameObject.SetActive(false);
                    this.m_OrbSelectInfo.gameObject.SetActive(false);

                    // The stone list depends only on the target's equipLv, so a target change
                    // before this step changes the candidates.
                    StartCoroutine(GetMaterialStone((List<InventoryListResponsePacket.Bag> dst) => {
                        this.m_StoneSelectInfo.SetDispItems(dst);
                        this.m_StoneSelectInfo.gameObject.SetActive(true);
                        this.m_StoneSelectInfo.ScrollReset();
                    }, this.m_ArousalData.TargetItem));
                }
                break;

            case WindowType.OptionSelect:
                {
                    this.m_ArousalSelectMenu.gameObject.SetActive(false);
                    this.m_MaterialSelectInfo.gameObject.SetActive(false);
                    this.m_StoneSelectInfo.gameObject.SetActive(false);

                    // The special item list is fetched first only to learn whether it is empty.
                    // The orb list is fetched next, and the special item button is shown only when
                    // at least one candidate exists.
                    StartCoroutine(GetMaterialSpecialItem((List<InventoryListResponsePacket.Bag> spcItem) => {
                        StartCoroutine(this.GetMaterialOrb((List<InventoryListResponsePacket.Bag> dst) => {
                            this.m_OrbSelectInfo.SetDispItems(dst);
                            this.m_OrbSelectInfo.gameObject.SetActive(true);
                            this.m_OrbSelectInfo.ScrollReset();
                            this.m_OrbSelectInfo.ShowSpecialItemButton(0 < spcItem.Count);
                        }, this.m_ArousalData.TargetItem));
                    }, this.m_ArousalData.TargetItem));
                }
                break;

            case WindowType.BoostItemSelect:
                {
                    this.m_ArousalSelectMenu.gameObject.SetActive(false);
                    this.m_MaterialSelectInfo.gameObject.SetActive(false);
                    this.m_StoneSelectInfo.gameObject.SetActive(false);
                    this.m_OrbSelectInfo.gameObject.SetActive(false);

                    // The whole manager object is hidden while the separate ItemSelectWindow is in
                    // front. SpecialItem is emptied first, so one confirmed pick leaves exactly
                    // one entry.
                    StartCoroutine(GetMaterialSpecialItem((List<InventoryListResponsePacket.Bag> dst) => {
                        this.gameObject.SetActive(false);
                        this.m_ArousalData.SpecialItem.Clear();

                        // The window is created only once. On later visits it is just reactivated,
                        // so the list and callback given at creation stay in use.
                        if (null != this.m_BoostItemSelectWindow)
                        {
                            this.m_BoostItemSelectWindow.gameObject.SetActive(true);
                        }
                        else
                        {
                            // On confirm the picked item is stored and the flow goes to
                            // Confirmation. On cancel it goes back to OptionSelect. Both paths
                            // show the manager again and hide this window.
                            this.m_BoostItemSelectWindow = ItemSelectWindow.Create((bool res, InventoryListResponsePacket.Bag item) => {
                                this.gameObject.SetActive(true);
                                if (res)
                                {
                                    this.m_ArousalData.SpecialItem.Add(item);
                                    this.ChangeWindowType(WindowType.Confirmation);
                                }
                                else
                                {
                                    this.ChangeWindowType(WindowType.OptionSelect);
                                }
                                this.m_BoostItemSelectWindow.gameObject.SetActive(false);
                            }, dst, this.EquipList,
                            StringTable.GetStringTable(StringTable.TableData.EquipArousal_SpecialItemTitle),
                            StringTable.GetStringTable(StringTable.TableData.EquipArousal_SpecialItemMsg),
                            StringTable.GetStringTable(StringTable.TableData.EquipArousal_SpecialItemButton));
                        }
                    }, this.m_ArousalData.TargetItem));
                }
                break;

            case WindowType.Confirmation:
                {
                    this.m_ArousalSelectMenu.gameObject.SetActive(false);
                    this.m_MaterialSelectInfo.gameObject.SetActive(false);
                    this.m_StoneSelectInfo.gameObject.SetActive(false);
                    this.m_OrbSelectInfo.gameObject.SetActive(false);

                    // The panels are already hidden here. Whether the extra question appears is
                    // decided inside the coroutine.
                    StartCoroutine(this.ArousalItemConfirmationDialog());
                }
                break;

            case WindowType.FinalConfirmation:
                {
                    this.m_ArousalSelectMenu.gameObject.SetActive(false);
                    this.m_MaterialSelectInfo.gameObject.SetActive(false);
                    this.m_StoneSelectInfo.gameObject.SetActive(false);
                    this.m_OrbSelectInfo.gameObject.SetActive(false);

                    StartCoroutine(this.FinalConfirmationDialog());
                }
                break;

            case WindowType.ArousalResutl:
                this.ChangeWindowType(WindowType.Close);
                break;

            case WindowType.Close:
                // m_Instance is cleared before Destroy, so a later Create does not touch this
                // object. The select windows are parented to this transform in Init, so they are
                // destroyed with it.
                m_Instance = null;
                Destroy(this.gameObject);
                CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "", false);
                break;

            default:
                break;
        }
    }
    #endregion

    #region STARTUP
    /// <summary>起動</summary>
    private void Start()
    {
        // ArousalSelect is entered through m_Instance only after Init has finished. This relies on
        // Create having set m_Instance to this component.
        this.StartCoroutine(this.Init(() => {
            m_Instance.ChangeWindowType(WindowType.ArousalSelect);
        }));
    }

    /// <summary>初期化</summary>
    private IEnumerator Init(System.Action dst)
    {
        // フィールド初期化
        this.m_ArousalData = new ArousalItemData();

        // The connect dialog covers the four requests, which run one after another: bag,
        // warehouse, character stats for money, and equipment list.
        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.GetInventoryItemListStart((InventoryListResponsePacket list) => {
            this.m_BagItemList = list.inBag;
        });

        yield return CommonApi.ListupGarageStart((InventoryListResponsePacket.Bag[] arg1, int arg2) => {
            this.m_WarehouseItems = arg1;
        });

        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((ChrStatResponsePacket obj) => {
            this.m_MyMoney = obj.inHaveMoney;
        }, new ChrStatRequestPacket());

        yield return CommonApi.GetEquipInfoListStart((EquipListResponsePacket obj) => {
            this.m_EqListPacket = obj;
        });
        CommonUtilBase.DeleteConnectDialog();

        // 覚醒操作
        this.m_ArousalSelectMenu = EquipArousalSelectMenu.Create();
        // Parenting to the manager makes the Destroy in Close remove this window too. The three
        // material windows below are parented the same way.
        this.m_ArousalSelectMenu.transform.parent = this.transform;
        // An empty item means the menu was left without a choice, which closes the flow. Otherwise
        // the target and its packets are stored and passed on to the material window.
        this.m_ArousalSelectMenu.m_Results = (Nullable<InventoryListResponsePacket.Bag> item, ItemInfoWeaponResponsePacket wep, ItemInfoClothingResponsePacket cloth) =>
        {
            if (!item.HasValue)
            {
                this.ChangeWindowType(EquipArousalManager.WindowType.Close);
                return;
            }

            this.m_ArousalData.TargetItem = item;
            this.m_ArousalData.TargetItemWepPacket = wep;
            this.m_ArousalData.TargetItemClothPacket = cloth;
            // m_MaterialSelectInfo is assigned later in Init. This works because the callback runs
            // only after user input, and Init has finished by then.
            this.m_MaterialSelectInfo.SetArousalItem(this.m_ArousalData.TargetItem, this.m_ArousalData.TargetItemWepPacket, this.m_ArousalData.TargetItemClothPacket, this.m_MyMoney);
            this.ChangeWindowType(EquipArousalManager.WindowType.MaterialSelect);
        };

        // 素材選択
        this.m_MaterialSelectInfo = EquipArousalMaterialSelectInfo.Create(EquipArousalMaterialSelectInfo.WindowMode.MaterialEquip);
        this.m_MaterialSelectInfo.transform.parent = this.transform;
        // A null list means Back and returns to ArousalSelect. Otherwise the list must contain at
        // least one entry, because only item[0] is used as the cost equipment.
        this.m_MaterialSelectInfo.m_Result = (List<Nullable<InventoryListResponsePacket.Bag>> item, bool is100Button) =>
        {
            if (null == item)
            {
                this.ChangeWindowType(EquipArousalManager.WindowType.ArousalSelect);
                return;
            }

            this.m_ArousalData.CostItem = item[0];
            this.m_StoneSelectInfo.SetArousalItem(this.m_ArousalData.TargetItem, this.m_ArousalData.TargetItemWepPacket, this.m_ArousalData.TargetItemClothPacket, this.m_MyMoney);
            this.ChangeWindowType(EquipArousalManager.WindowType.StoneSelect);
        };

        // 吸収石選択
        this.m_StoneSelectInfo = EquipArousalMaterialSelectInfo.Create(EquipArousalMaterialSelectInfo.WindowMode.MaterialStone);
        this.m_StoneSelectInfo.transform.parent = this.transform;
        // A null list goes back to MaterialSelect. Otherwise the returned list replaces StoneItem
        // as a whole rather than being added to it.
        this.m_StoneSelectInfo.m_Result = (List<Nullable<InventoryListResponsePacket.Bag>> item, bool is100Button) =>
        {
            if (null == item)
            {
                this.ChangeWindowType(EquipArousalManager.WindowType.MaterialSelect);
                return;
            }

            this.m_ArousalData.StoneItem = item;
            this.m_OrbSelectInfo.SetArousalItem(this.m_ArousalData.TargetItem, this.m_ArousalData.TargetItemWepPacket, this.m_ArousalData.TargetItemClothPacket, this.m_MyMoney);
            this.ChangeWindowType(EquipArousalManager.WindowType.OptionSelect);

        };

        // 任意付与覚醒オーブ選択
        this.m_OrbSelectInfo = EquipArousalMaterialSelectInfo.Create(EquipArousalMaterialSelectInfo.WindowMode.MaterialOrb);
        this.m_OrbSelectInfo.transform.parent = this.transform;
        // A null list goes back to StoneSelect. is100Button sends the flow to BoostItemSelect;
        // without it, the flow goes straight to Confirmation with SpecialItem left as it was.
        this.m_OrbSelectInfo.m_Result = (List<Nullable<InventoryListResponsePacket.Bag>> item, bool is100Button) =>
        {
            if (null == item)
            {
                this.ChangeWindowType(EquipArousalManager.WindowType.StoneSelect);
                return;
            }

            this.m_ArousalData.OrbItem = item;
            if (is100Button)
                this.ChangeWindowType(EquipArousalManager.WindowType.BoostItemSelect);
            else
                this.ChangeWindowType(EquipArousalManager.WindowType.Confirmation);
        };

        // テーブルの取得
        ConstElement ele = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AROUSAL_MAX_COUNT);
        // Only the first value of the constant entry is used. int.Parse throws FormatException
        // when that value is not numeric. The fallback of 5 applies only when the entry itself is
        // missing.
        this.m_ArousalMAXCount = (null != ele) ? int.Parse(ele.value[0]) : 5;

        // 覚醒石レベルテーブル
        ConstElement stoneLvTbl = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AROUSAL_STONE_LEVEL_TABLE);
        if (null != stoneLvTbl)
        {
            // Values are split on CSV_ARRAY_SPLIT, empty pieces are dropped, and pieces that are
            // not integers are skipped. For pieces 20, x, 180 the list becomes 20 and 180 before
            // sorting.
            string[] tbl = stoneLvTbl.value[0].Split(new string[] { GameConstants.CSV_ARRAY_SPLIT }, System.StringSplitOptions.RemoveEmptyEntries);
            this.STONE_LEVEL_LIST = new List<int>();
            foreach (string item in tbl)
            {
                int val;
                if (!int.TryParse(item, out val))
                    continue;

                this.STONE_LEVEL_LIST.Add(val);
            }
        }
        else
        {
            // Used only when the table entry is missing: thirteen levels from 180 down to 20.
            this.STONE_LEVEL_LIST = new List<int>();
            this.STONE_LEVEL_LIST.Add(180);
            this.STONE_LEVEL_LIST.Add(160);
            this.STONE_LEVEL_LIST.Add(140);
            this.STONE_LEVEL_LIST.Add(120);
            this.STONE_LEVEL_LIST.Add(100);
            this.STONE_LEVEL_LIST.Add(90);
            this.STONE_LEVEL_LIST.Add(80);
            this.STONE_LEVEL_LIST.Add(70);
            this.STONE_LEVEL_LIST.Add(60);
            this.STONE_LEVEL_LIST.Add(50);
            this.STONE_LEVEL_LIST.Add(40);
            this.STONE_LEVEL_LIST.Add(30);
            this.STONE_LEVEL_LIST.Add(20);
        }

        // Sorts in descending order. For example, 20, 180, 60 becomes 180, 60, 20, so the highest
        // level is always first whichever branch filled the list.
        this.STONE_LEVEL_LIST.Sort((int a, int b) => {
            return b - a;
        });

        // Called last, so ArousalSelect opens only after every window and table is ready.
        dst();
    }

    /// <summary>覚醒アイテム取得</summary>
    public Nullable<InventoryListResponsePacket.Bag> FindBagItem(long uid)
    {
        // Searches the bag snapshot only, not the warehouse. It returns the first entry with a
        // matching unique number, or null when none matches.
        foreach (InventoryListResponsePacket.Bag item in this.m_BagItemList)
        {
            if (item.itemUniqueNo == uid)
                return item;
        }

        return null;
    }

    /// <summary>素材のリストを返す</summary>
    /// <param name="dst">結果を返す</param>
    /// <param name="arousalTargetItem">覚醒対象</param>
    private IEnumerator GetMaterialEquip(System.Action<List<InventoryListResponsePacket.Bag>> dst, Nullable<InventoryListResponsePacket.Bag> arousalTargetItem)
    {
        // The connect dialog stays up because the level check below waits on per-item lookups.
        CommonUtilBase.CreateConnectDialog();
        ItemEvolutionGroupDefList evoGrpList = this.EvolutionGroupDefList;
        ItemElement targetItemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(arousalTargetItem.Value.itemNo);
        List<InventoryListResponsePacket.Bag> list = new List<InventoryListResponsePacket.Bag>();

        InventoryListResponsePacket.Bag[] BagItemList = this.m_BagItemList;
        foreach (InventoryListResponsePacket.Bag item in BagItemList)
        {
            ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
            // The synchronous filter runs first, so the slower level check only runs for items
            // that pass it.
            if (!this.IsMaterialEquip(item, itemEle, evoGrpList, arousalTargetItem, targetItemEle))
                continue;

            // レベル条件で絞る。
            yield return this.IsMaterialEquip_Lv((bool res) => {
                if (res)
                    list.Add(item);
            }, item, itemEle);
        }

        InventoryListResponsePacket.Bag[] WarehouseItems = this.m_WarehouseItems;
        foreach (InventoryListResponsePacket.Bag item in WarehouseItems)
        {
            ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
            if (!this.IsMaterialEquip(item, itemEle, evoGrpList, arousalTargetItem, targetItemEle))
                continue;

            // レベル条件で絞る。
            yield return this.IsMaterialEquip_Lv((bool res) => {
                if (res)
                    list.Add(item);
            }, item, itemEle);
        }

        CommonUtilBase.DeleteConnectDialog();
        // The list is delivered only after both sources are scanned and the dialog is removed. An
        // empty list is still delivered.
        dst(list);
    }

    private bool IsMaterialEquip(InventoryListResponsePacket.Bag item, ItemElement itemEle, ItemEvolutionGroupDefList groupList, Nullable<InventoryListResponsePacket.Bag> targetItem, ItemElement targetItemEle)
    {
        if (null == itemEle)
            return false;   // 存在しないアイテム

        if (!itemEle.isArmor && !itemEle.isWeapon)
            return false;   // 防具でも武器でもない

        // Example: with a target arousal_count of 2, limitLv is 8, so a material with itemLv 7 is
        // rejected and one with itemLv 8 passes. A missing count gives a limit of 6.
        int addArousalCount = (targetItem.HasValue && targetItem.Value.arousal_count.HasValue) ? targetItem.Value.arousal_count.Value : 0;
        int limitLv = EquipArousalManager.AROUSAL_RELEASE_ITEM_RANK_MIN + addArousalCount;
        if (itemEle.itemLv < limitLv)
            return false;       // 素材のレベルが覚醒回数 + 6 に届いていない

        // Reads targetItem.Value, so the target must hold a value. The target itself is never
        // offered as its own material.
        if (item.itemUniqueNo == targetItem.Value.itemUniqueNo)
            return false;   // 対象と素材が同じ

        if (item.locked)
            return false;   // ロックされている

        // The target and the material must belong to the same evolution group, as defined by the
        // list built in EvolutionGroupDefList.
        if (!ItemEvolutionGroupDefList.IsSameGroup(targetItem.Value.itemNo, item.itemNo, groupList))
            return false;   // 覚醒元武器と素材武器が同じ武器でない

        return true;
    }

    /// <summary>素材の装備がレベル条件を満たしているかの判定</summary>
    private IEnumerator IsMaterialEquip_Lv(System.Action<bool> res, InventoryListResponsePacket.Bag item, ItemElement itemEle)
    {
        int itemLv = 0;
        // itemKind 2 reads the weapon packet; every other kind reads the clothing packet. Only
        // inUpgradeCount is taken from either one.
        if (2 == itemEle.itemKind)
        {
            yield return CommonUtil.GetWeaponUniqueInfo(item, (CommonUtilBase.WeaponUniqueInfos wep) =>
            {
                itemLv = wep.wepPacket.inUpgradeCount;
            });
        }
        else
        {
            yield return CommonUtil.GetClothUniqueInfo(item, (CommonUtilBase.ClothUniqueInfos clothData) =>
            {
                itemLv = clothData.clothPacket.inUpgradeCount;
            });
        }

        // 強化値が最大に達していない
        if (itemLv < itemEle.upgMaxLv)
            res(false);
        else
            res(true);
    }

    /// <summary>覚醒吸収に使われる吸収石取得</summary>
    /// <param name="dst"></param>
    private IEnumerator GetMaterialStone(System.Action<List<InventoryListResponsePacket.Bag>> dst, Nullable<InventoryListResponsePacket.Bag> arousalTargetItem)
    {
        // Stones are matched against the target's equipLv. The method finishes in one step and
        // yields nothing, but it keeps the coroutine shape used by ChangeWindowType.
        ItemElement targetItemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(arousalTargetItem.Value.itemNo);
        List<InventoryListResponsePacket.Bag> list = new List<InventoryListResponsePacket.Bag>();

        // アイテムバッグチェック
        InventoryListResponsePacket.Bag[] BagItemList = this.m_BagItemList;
        foreach (InventoryListResponsePacket.Bag item in BagItemList)
        {
            if (this.IsMaterialStone(item, targetItemEle.equipLv))
                list.Add(item);
        }

        // ウェアハウスチェック
        InventoryListResponsePacket.Bag[] WarehouseItems = this.m_WarehouseItems;
        foreach (InventoryListResponsePacket.Bag item in WarehouseItems)
        {
            if (this.IsMaterialStone(item, targetItemEle.equipLv))
                list.Add(item);
        }

        dst(list);
        yield break;
    }

    private bool IsMaterialStone(InventoryListResponsePacket.Bag item, int equiupLv)
    {
        ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
        if (null == itemEle)
            return false;       // 存在しないアイテム

        // Only items with itemsubKind 41 are considered.
        if (41 != itemEle.itemsubKind)
            return false;       // 吸収石じゃない

        // generalValue1 must be at least the target's equipLv. Example: for equipLv 50, a stone
        // with 40 is rejected and one with 50 or 60 passes.
        if (itemEle.generalValue1 < equiupLv)
            return false;       // 装備レベルが覚醒対象に届いてない

        if (item.locked)
            return false;       // ロックされてる

        return true;
    }

    /// <summary>オーブ一覧を返す</summary>
    private IEnumerator GetMaterialOrb(System.Action<List<InventoryListResponsePacket.Bag>> dst, Nullable<InventoryListResponsePacket.Bag> arousalTargetItem)
    {
        // Scans the bag first and then the warehouse, keeping every unlocked orb whose rank is
        // high enough.
        ItemElement targetItemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(arousalTargetItem.Value.itemNo);
        List<InventoryListResponsePacket.Bag> list = new List<InventoryListResponsePacket.Bag>();

        // アイテムバッグチェック
        InventoryListResponsePacket.Bag[] BagItemList = this.m_BagItemList;
        foreach (InventoryListResponsePacket.Bag item in BagItemList)
        {
            if (this.IsMaterialOrb(item, targetItemEle.itemLv, arousalTargetItem))
                list.Add(item);
        }

        // ウェアハウスチェック
        InventoryListResponsePacket.Bag[] WarehouseItems = this.m_WarehouseItems;
        foreach (InventoryListResponsePacket.Bag item in WarehouseItems)
        {
            if (this.IsMaterialOrb(item, targetItemEle.itemLv, arousalTargetItem))
                list.Add(item);
        }

        dst(list);
        yield break;
    }

    private bool IsMaterialOrb(InventoryListResponsePacket.Bag item, int itemLv, Nullable<InventoryListResponsePacket.Bag> targetItem)
    {
        ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
        if (null == itemEle)
            return false;       // 存在しないアイテム

        // Only items that have an entry in itemArousalData count as orbs.
        ItemArousalsElement arousalsEle = GlobalResources.GLOBAL_RESOURCES.itemArousalData.FindFromItem(itemEle.itemNo);
        if (null == arousalsEle)
            return false;    // 覚醒オーブではない

        int arousalCount = (targetItem.HasValue && targetItem.Value.arousal_count.HasValue) ? targetItem.Value.arousal_count.Value : 0;
        // Example: for a target with arousal_count 1, rankMin is 7, so a rank 6 orb is rejected
        // and a rank 7 orb passes.
        int rankMin = 6 + arousalCount;
        if (arousalsEle.rank < rankMin)
            return false;    // 装備ランクに届いてない

        if (item.locked)
            return false;       // ロックされてる

        return true;
    }

    /// <summary>特別枠用の選択アイテムを返す</summary>
    private IEnumerator GetMaterialSpecialItem(System.Action<List<InventoryListResponsePacket.Bag>> dst, Nullable<InventoryListResponsePacket.Bag> arousalTargetItem)
    {
        // Special items are compared against the target's itemLv, not its equipLv.
        ItemElement targetItemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(arousalTargetItem.Value.itemNo);
        List<InventoryListResponsePacket.Bag> list = new List<InventoryListResponsePacket.Bag>();

        // アイテムバッグチェック
        InventoryListResponsePacket.Bag[] BagItemList = this.m_BagItemList;
        foreach (InventoryListResponsePacket.Bag item in BagItemList)
        {
            if (this.IsMaterialSpecialItem(item, targetItemEle.itemLv))
                list.Add(item);
        }

        // ウェアハウスチェック
        InventoryListResponsePacket.Bag[] WarehouseItems = this.m_WarehouseItems;
        foreach (InventoryListResponsePacket.Bag item in WarehouseItems)
        {
            if (this.IsMaterialSpecialItem(item, targetItemEle.itemLv))
                list.Add(item);
        }

        dst(list);
        yield break;
    }

    private bool IsMaterialSpecialItem(InventoryListResponsePacket.Bag item, int itemLv)
    {
        ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
        if (null == itemEle)
            return false;       // 存在しないアイテム

        // Only items with itemsubKind 60 are considered.
        if(60 != itemEle.itemsubKind)
            return false;    // 特別枠じゃない

        // generalValue1 must be at least the target's itemLv. Example: for itemLv 8, a value of 7
        // is rejected and 8 passes.
        if (itemEle.generalValue1 < itemLv)
            return false;    // 装備ランクに届いてない

        if (item.locked)
            return false;       // ロックされてる

        return true;
    }

    /// <summary>アイテム詳細取得</summary>
    public IEnumerator GetItemInfo(System.Action<ItemInfoWeaponResponsePacket, ItemInfoClothingResponsePacket> dst, Nullable<InventoryListResponsePacket.Bag> item)
    {
        // An empty item returns two nulls at once. For other items, both packets are built locally
        // with no network wait, and the callback is called exactly once.
        if (!item.HasValue)
        {
            dst(null, null);
            yield break;
        }

        ItemInfoWeaponResponsePacket wepPacket = null;
        ItemInfoClothingResponsePacket clothPacket = null;

        ItemElement itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.Value.itemNo);
        // itemKind 2 gives a weapon packet. itemKind 3 gives a clothing packet unless itemsubKind
        // is 4 or 42. Any other item returns two nulls.
        if (2 == itemEle.itemKind)
        {
            wepPacket = CommonUtil.GetDisguiseWeaponUniquePacket(item.Value);
        }
        else if (3 == itemEle.itemKind && 4 != itemEle.itemsubKind && 42 != itemEle.itemsubKind)
        {
            clothPacket = CommonUtil.GetDisguiseClothUniquePacket(item.Value);
        }

        dst(wepPacket, clothPacket);
    }
    #endregion

    #region 覚醒通信

    #region 覚醒タスク
    /// <summary>覚醒ボタンを押した時の通信タスク</summary>
    private IEnumerator ArousalTask()
    {
        // Both TargetItem and CostItem must hold values, or .Value throws before any request is
        // sent.
        long serial = this.m_ArousalData.TargetItem.Value.itemUniqueNo;
        long costuItemSerial = this.m_ArousalData.CostItem.Value.itemUniqueNo;

        // The stack arrays are built at this moment, so they reflect the selections as they stand
        // when the final Yes is pressed.
        AmountStackInfo[] orbItems = this.m_ArousalData.OrbItemStack.ToArray();
        AmountStackInfo[] stoneItems;
        AmountStackInfo[] specialItems;
        stoneItems = this.m_ArousalData.StoneItemStack.ToArray();
        specialItems = this.m_ArousalData.SpecialItemStack.ToArray();

        bool isOK = false;
        // isOK stays false unless the callback reports success, so a request that never calls back
        // is treated as a failure.
        yield return CommonApi.BuildArosalStart((ServerApiResult result, bool ok) => {
            isOK = ok;
        }, serial, costuItemSerial, orbItems, stoneItems, specialItems);

        if (isOK)
        {
            // 再読み込み
            yield return CommonApi.GetInventoryItemListStart((InventoryListResponsePacket arg1) => {
                // Only TargetItem is refreshed from the new bag list. If the target is not found
                // in the bag, the old value is kept.
                for (int i = 0; i < arg1.inBag.Length; ++i)
                {
                    if (arg1.inBag[i].itemUniqueNo == this.m_ArousalData.TargetItem.Value.itemUniqueNo)
                    {
                        // ここは更新しておかないと表記が反映されない
                        this.m_ArousalData.TargetItem = arg1.inBag[i];
                        break;
                    }
                }
            });

            ItemInfoWeaponResponsePacket wep = null;
            ItemInfoClothingResponsePacket cloth = null;
            // Packets are built from the refreshed TargetItem, so the result bar shows the state
            // after awakening.
            yield return this.GetItemInfo((ItemInfoWeaponResponsePacket wepPacket, ItemInfoClothingResponsePacket clothPacket) => {
                wep = wepPacket;
                cloth = clothPacket;
            }, this.m_ArousalData.TargetItem);

            OKWindowWithItemBar window = OKWindowWithItemBar.Create();
            if (null != wep)
                window.DispItemBar.SetWeaponUniInfo(this.m_ArousalData.TargetItem.Value, wep);
            if (null != cloth)
                window.DispItemBar.SetClothUniInfo(this.m_ArousalData.TargetItem.Value, cloth);

            window.SetMsg(StringTable.GetStringTable(StringTable.TableData.EquipArousal_Exec2), StringTable.GetStringTable(StringTable.TableData.EquipArousal_Exec3), string.Empty);
            window.SetItemInfo(this.m_ArousalData.TargetItem.Value);
            window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.ButtonOk));

            // OKボタンを押すまで待つ
            while (null != window && null != window.gameObject)
                yield return null;

            // ユーザデータの再取得
            CommonUtilBase.StartCoroutine(CommonApi.UpdatePlayerAvater(() => { }));
        }
        else
        {
            OkWindowExec exec = OkWindowExec.Create((bool res) => {
            }, StringTable.GetStringTable(StringTable.TableData.EquipArousal_Exec1), StringTable.GetStringTable(StringTable.TableData.EquipArousal_ExecComp));

            while (null != exec && null != exec.gameObject)
                yield return null;
        }

        // Success and failure both end here, and ArousalResutl leads on to Close.
        this.ChangeWindowType(EquipArousalManager.WindowType.ArousalResutl);
    }
    #endregion
    #endregion

    #region 覚醒確認

    /// <summary>覚醒可能なプレイヤーかの確認</summary>
    private IEnumerator CheckPlayer(System.Action dst)
    {
        // 再取得
        ChrStatResponsePacket chrStatPacket = null;
        // Character stats are requested again so the check uses current values, not the ones
        // loaded in Init.
        yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((ChrStatResponsePacket obj) => {
            chrStatPacket = obj;
        }, new ChrStatRequestPacket());

        ConstElement startLvEle = GlobalResources.GLOBAL_RESOURCES.constData.Find("");

        // 転生していない場合はレベル条件を判定
        if (chrStatPacket.inReincarnationCount <= 0)
        {
            // The required level is the first value of the looked-up constant when that value
            // exists and is not empty; otherwise it is 55. Example: base level 50 against 55 shows
            // the message and closes.
            int arousalStartLv = (null != startLvEle && !string.IsNullOrEmpty(startLvEle.value[0])) ? int.Parse(startLvEle.value[0]) : 55;
            if (chrStatPacket.inBaseLv < arousalStartLv)
            {
                string msg = StringTable.GetStringTable(StringTable.TableData.PersonalLvFz);
                msg = string.Format(msg, arousalStartLv);
                OkWindowExec exec = OkWindowExec.Create((bool res) =>
                {
                }, StringTable.GetStringTable(StringTable.TableData.EquipArousal), msg);

                // The flow waits until the player dismisses the message, then closes without
                // calling dst, so the select menu never appears.
                while (null != exec && null != exec.gameObject)
                    yield return null;

                this.ChangeWindowType(EquipArousalManager.WindowType.Close);
                yield break;
            }
        }

        // Reached when the reincarnation count is above 0, or when the level requirement is met.
        dst();
    }

    /// <summary>覚醒確認ダイアログ</summary>
    private IEnumerator ArousalItemConfirmationDialog()
    {
        yield return null;

        InventoryListResponsePacket.Bag costItem = this.m_ArousalData.CostItem.Value;
        // The extra question appears only when the cost equipment has an arousal_count above 0.
        // Answering No closes the whole flow instead of going back a step.
        if (costItem.arousal_count.HasValue && 0 < costItem.arousal_count.Value)
        {
            YesNoExec exec = YesNoExec.Create((bool res) => {
                if (res)
                    this.ChangeWindowType(EquipArousalManager.WindowType.FinalConfirmation);
                else
                    this.ChangeWindowType(EquipArousalManager.WindowType.Close);
            }, StringTable.GetStringTable(StringTable.TableData.EquipArousal_Final2), StringTable.GetStringTable(StringTable.TableData.EquipArousal_Final3));
            exec.SetButtonText(StringTable.GetStringTable(StringTable.TableData.EquipArousal), StringTable.GetStringTable(StringTable.TableData.ButtonNo));
        }
        else
        {
            // When the cost equipment has never been awakened, the extra question is skipped.
            this.ChangeWindowType(EquipArousalManager.WindowType.FinalConfirmation);
        }
    }

    /// <summary>最終確認ダイアログ</summary>
    private IEnumerator FinalConfirmationDialog()
    {
        yield return null;

        string specialItemMsg = StringTable.GetStringTable(StringTable.TableData.EquipArousal_SpecialItemNone);
        // The message depends only on whether SpecialItem has an entry; the item itself is not
        // named.
        if (1 <= this.m_ArousalData.SpecialItemStack.Count)
            specialItemMsg = StringTable.GetStringTable(StringTable.TableData.EquipArousal_SpecialItemUse);

        // Yes starts ArousalTask, which sends the request. No closes the flow and discards all
        // selections.
        YesNoWindowWithMultiMessage.Create((bool result) => {
            if (result)
                this.StartCoroutine(this.ArousalTask());
            else
                this.ChangeWindowType(EquipArousalManager.WindowType.Close);
        }, "", GameSystemBase.UIRoot.gameObject,
        StringTable.GetStringTable(StringTable.TableData.EquipArousal_FinalTitle),
        new string[] { StringTable.GetStringTable(StringTable.TableData.EquipArousal_FinalMsg), specialItemMsg },
        StringTable.GetStringTable(StringTable.TableData.EquipArousal),
        StringTable.GetStringTable(StringTable.TableData.ButtonCancel));
    }
    #endregion
}
