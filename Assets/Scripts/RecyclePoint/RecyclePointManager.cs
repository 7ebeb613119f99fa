/*
 * Holds the item and shop data for the recycle-point exchange screen, behind a static instance
 * that only Create assigns. Create adds the component to a new GameObject, and Awake then builds
 * an empty list for each ItemKind in each of the three storage places and reads limits and sort
 * labels. The Init coroutine loads the shop list, bag, equipment, warehouse, avatar garage and
 * point balance in turn. RefreshData repeats the inventory and point steps only. ItemAllocation
 * sorts each item into the per-kind lists and fills the weapon and cloth unique-info maps, which
 * CheckAddItem later reads. The sort, filter and trade-count methods read this cached state, so
 * Init must have finished before they are called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Recycle;

namespace RecyclePoint
{
    //=================================================
    /// <summary>
    /// リサイクルポイント管理用クラス
    /// このクラスにてアイテム情報の管理などを行う.
    /// </summary>
    //=================================================
    public class RecyclePointManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned only inside Create, so the instance property returns null until Create has run;
        /// a second Create call replaces it without removing the first GameObject.
        /// </summary>
        private static RecyclePointManager inst;
        // ----------------------------------
        // 定数
        // ----------------------------------
        private const string NONE_SELECT_BUTTON_NAME = "windowFrameBlack";
        /// <summary>
        /// Sprite names handed out by the button sprite properties below; they are not used
        /// anywhere else in this class.
        /// </summary>
        private const string SELECT_BUTTON_NAME = "windowFrameWhite";

        // ----------------------------------
        // メンバー変数
        // ----------------------------------
        private CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>> bagItemDic;
        /// <summary>
        /// Same layout as bagItemDic: one list per ItemKind, created in Awake and refilled by
        /// UpdateWarehouseList.
        /// </summary>
        private CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>> warehouseItemDic;
        /// <summary>
        /// Per-kind lists for the avatar garage, refilled by UpdateAvatarGarageList.
        /// </summary>
        private CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>> avatarGarageItemDic;
        /// <summary>
        /// Keyed by the unique number taken from the weapon packet; ItemAllocation fills it and
        /// Init and RefreshData clear it first. CheckAddItem indexes it directly, so every
        /// unique-info weapon in the lists is expected to have an entry here.
        /// </summary>
        private CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos> weaponUniqueDic;
        /// <summary>
        /// Cloth counterpart of weaponUniqueDic; accessory cloth items are never added to it.
        /// </summary>
        private CompactDictionary<long, CommonUtilBase.ClothUniqueInfos> clothUniqueDic;
        /// <summary>
        /// Stays null until the UpdateEquipData callback runs, and both CheckEquip methods return
        /// false while it is null. Only Init reloads it; RefreshData does not.
        /// </summary>
        private EquipListResponsePacket equipListPacket;
        /// <summary>
        /// The 2 survives only when the ACTCARD_FREE_SETTING constant is absent, because
        /// int.TryParse writes 0 when parsing fails.
        /// </summary>
        private int myRoomSize = 2;                                                     // 自由課金ルームに現在セットしている数

        /// <summary>
        /// Set by UpdatePossessionRecyclePoint and 0 before the first call.
        /// </summary>
        private int possessionRecyclePoint;
        private bool isDispDetail;                                  // 詳細品の表示フラグ
        private bool isSelectedNum;                                 // 数量品を選択しているかどうか
        /// <summary>
        /// Defaults to false, which makes CheckAddItem hide upgraded or experienced equipment until
        /// checkDispUpgradeItem is set to true.
        /// </summary>
        private bool isDispUpgradeItem;                             // レア度が高い装備品を表示させるか

        /// <summary>
        /// -1 marks the count as not yet computed; BagKindLength fills it on first use.
        /// </summary>
        private int bagKindLength = -1;

        /// <summary>
        /// Label for each TradeSortKind, used in both directions by GetTradeSortNameList and
        /// StringToTradeSortKind.
        /// </summary>
        private CompactDictionary<TradeSortKind, string> sortKindDic;    // ソート用名前テーブル

        // ---　定数　------------------------------- //

        private int recyclePointLimit;      // ルルナ貯蓄可能数
        /// <summary>
        /// Read from SHOP_TRADE_POINT_LIMIT in LoadConst and left at 0 if that constant is missing
        /// or does not parse.
        /// </summary>
        private int recyclePointConvertLimit;       // ルルナあと幾つ

        /// <summary>
        /// The alpha of 80 out of 255 makes the selection highlight semi-transparent.
        /// </summary>
        private readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);                   // 選択中の背景ボタンカラー
        // --------------------------------------------- //

        // 全交換アイテム情報 -----------//
        private RecycleShopElement[] shopElements;   // 交換プレゼント情報

        /// <summary>
        /// Exposes the instance stored by Create and does not create one itself.
        /// </summary>
        public static RecyclePointManager instance
        {
            get
            {
                return inst;
            }
        }

        //==========================================
        #region プロパティ

        // 選択していないボタンのスプライト
        public string noneSelectButtonSpriteName
        {
            get { return NONE_SELECT_BUTTON_NAME; }
        }

        // 選択中のボタンのスプライト
        public string selectButtonSpriteName
        {
            get { return SELECT_BUTTON_NAME; }
        }

        // 選択していないボタンのカラー
        public Color32 noneSelectButtonColor
        {
            // Color.white is converted implicitly to Color32, so this returns 255,255,255,255.
            get { return Color.white; }
        }

        // 選択中のボタンのカラー
        public Color32 selectButtonColor
        {
            get { return SELECT_COLOR; }
        }

        // 選択不可のボタンのカラー
        public Color32 desableButtonColor
        {
            // Color.gray is converted implicitly to Color32 in the same way.
            get { return Color.gray; }
        }

        // 所持ルルナ数
        public int PossessionRecyclePoint
        {
            get { return possessionRecyclePoint; }
        }

        // 詳細品の表示フラグ
        public bool checkDispDetail
        {
            get { return isDispDetail; }
            set { isDispDetail = value; }
        }

        // 数量品を選択しているかどうか
        public bool checkSelectNum
        {
            get { return isSelectedNum; }
            set { isSelectedNum = value; }
        }

        // レア度の高い装備品を表示させるかどうか
        public bool checkDispUpgradeItem
        {
            set { isDispUpgradeItem = value; }
        }

        // 自由課金ルームのサイズ
        public int MyRoomSize
        {
            get { return myRoomSize; }
        }

        // 貯蓄可能ルルナ数
        public int RecyclePointLimit
        {
            get { return recyclePointLimit; }
        }

        // あといくつ貯蓄可能
        public int RecyclePointConvertLimit
        {
            get { return recyclePointConvertLimit; }
        }

        // バッグの種類
        public int BagKindLength
        {
            get
            {
                // Lazy count. BagKind declares three names, so the first call stores 3 and later
                // calls return the cached 3.
                if (bagKindLength < 0)
                {
                    return bagKindLength = Enum.GetNames(typeof(BagKind)).Length;
                }

                return bagKindLength;
            }
        }

        // 初期表示のバッグ
        public BagKind DefaultBagKind
        {
            // Matches the first BagKind value, the one GetFilteringList maps to bagItemDic.
            get { return BagKind.Bag; }
        }

        #endregion
        //=============================================

        //=============================================
        #region イベントハンドラ
        public static RecyclePointManager Create()
        {
            // The GameObject is named after the class through typeof(...).Name.
            var gameObj = new GameObject(typeof(RecyclePointManager).Name);

            // AddComponent runs Awake before it returns, so the dictionaries and constants are
            // ready by the time inst is published.
            inst = gameObj.AddComponent<RecyclePointManager>();

            return inst;
        }

        //---------------------------------------------
        /// <summary>
        /// Awake処理
        /// </summary>
        //---------------------------------------------
        void Awake()
        {
            // Every dictionary is created here rather than at declaration, so nothing else may
            // touch them before the component is added.
            bagItemDic = new CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>>();
            warehouseItemDic = new CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>>();
            avatarGarageItemDic = new CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>>();
            weaponUniqueDic = new CompactDictionary<long, CommonUtilBase.WeaponUniqueInfos>();
            clothUniqueDic = new CompactDictionary<long, CommonUtilBase.ClothUniqueInfos>();

            // Covers the values from ALL up to, but not including, MAX, which gives seven keys.
            // The Clear loops in the Update methods index 0..Count-1 and depend on every one of
            // these keys existing.
            for (int i = 0; i < (int)ItemKind.MAX; i++)
            {
                bagItemDic.Add((ItemKind)i, new List<InventoryListResponsePacket.Bag>());
                warehouseItemDic.Add((ItemKind)i, new List<InventoryListResponsePacket.Bag>());
                avatarGarageItemDic.Add((ItemKind)i, new List<InventoryListResponsePacket.Bag>());
            }

            // Sort labels are read from the string table once, when the component is created.
            CreateTradeSortDic();
            // Limits are read once; a later change in the constant data is not picked up by an
            // existing instance.
            LoadConst();
        }

        //---------------------------------------------
        /// <summary>
        /// 定数を設定する.
        /// </summary>
        //---------------------------------------------
        private void LoadConst()
        {
            // 一括所持ルルナ数
            ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("MAX_STORE_RECYCLEPIONT");
            // When a constant is missing, its field keeps the value it already had.
            if (constElement != null)
            {
                // Only the first entry of the constant's value array is parsed.
                int.TryParse(constElement.value[0], out recyclePointLimit);
            }

            // 自由課金ルームサイズ
            constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("ACTCARD_FREE_SETTING");
            if(constElement != null)
            {
                int.TryParse(constElement.value[0], out myRoomSize);
            }

            // あと貯蓄出来る所持ルルナ数
            constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find("SHOP_TRADE_POINT_LIMIT");
            if(constElement != null)
            {
                int.TryParse(constElement.value[0], out recyclePointConvertLimit);
            }
        }

        //---------------------------------------------
        /// <summary>
        /// 交換品ソート用名前テーブル生成
        /// </summary>
        //---------------------------------------------
        private void CreateTradeSortDic()
        {
            sortKindDic = new CompactDictionary<TradeSortKind, string>();

            sortKindDic.Add(TradeSortKind.Default, StringTable.GetStringTable(StringTable.TableData.TabSort));
            sortKindDic.Add(TradeSortKind.Point_Desc, StringTable.GetStringTable(StringTable.TableData.TabSortPriceDesc));
            sortKindDic.Add(TradeSortKind.Point_Asc, StringTable.GetStringTable(StringTable.TableData.TabSortPriceAsc));
            sortKindDic.Add(TradeSortKind.Sale, StringTable.GetStringTable(StringTable.TableData.TabSortSale));
            sortKindDic.Add(TradeSortKind.LimitedTime, StringTable.GetStringTable(StringTable.TableData.TabSortLimited));
            sortKindDic.Add(TradeSortKind.Filtering, StringTable.GetStringTable(StringTable.TableData.TabFilter));
        }

        //---------------------------------------------
        /// <summary>
        /// 初期値設定
        /// </summary>
        //---------------------------------------------
        public IEnumerator Init()
        {
            // The connection dialog stays up across every awaited step below and is removed at the
            // end.
            CommonUtilBase.CreateConnectDialog();

            // Takes the shop entries for the current server time. This snapshot is used by all
            // sort and filter methods and is replaced only by the next Init.
            shopElements = GlobalResources.GLOBAL_RESOURCES.recycleShopData.findArray(SceneManager.serverTimeManager.SeverTime);

            //---------------------
            // ウェポン一覧
            //---------------------
            GenericDictionaryExtention.Clear(weaponUniqueDic);

            //---------------------
            // クロス一覧
            //---------------------
            GenericDictionaryExtention.Clear(clothUniqueDic);

            //---------------------
            // アイテム一覧
            //---------------------
            yield return UpdateBagList();

            //---------------------
            // アバター装備情報
            //---------------------
            yield return UpdateEquipData();


            //---------------------
            // 倉庫一覧
            //---------------------
            yield return UpdateWarehouseList();

            // The avatar garage is loaded after the warehouse. Its items go into the same
            // unique-info maps, which were cleared only once above.
            yield return UpdateAvatarGarageList();

            //---------------------
            // 所持ルルナ
            //---------------------
            yield return UpdatePossessionRecyclePoint();

            // Reached only after every yielded step has returned.
            CommonUtilBase.DeleteConnectDialog();
        }

        //---------------------------------------------
        //アイテムリスト更新
        //---------------------------------------------
        // @param   なし
        //---------------------------------------------
        public IEnumerator RefreshData()
        {
            //---------------------
            // ウェポン一覧
            //---------------------
            GenericDictionaryExtention.Clear(weaponUniqueDic);

            //---------------------
            // クロス一覧
            //---------------------
            GenericDictionaryExtention.Clear(clothUniqueDic);

            //---------------------
            // アイテム一覧
            //---------------------
            yield return UpdateBagList();

            //---------------------
            // 倉庫一覧
            //---------------------
            yield return UpdateWarehouseList();

            // The weapon and cloth maps were cleared above and are rebuilt by the three allocation
            // passes.
            yield return UpdateAvatarGarageList();

            //---------------------
            // 所持ルルナ
            //---------------------
            yield return UpdatePossessionRecyclePoint();
        }

        //---------------------------------------------
        /// <summary>
        /// バッグデータ一覧更新
        /// </summary>
        //---------------------------------------------
        private IEnumerator UpdateBagList()
        {
            // Starts as an empty array, so if the callback never assigns a value, the allocation
            // loop runs zero times and the lists end empty.
            var itemList = new InventoryListResponsePacket.Bag[0];

            // Only inBag is kept from the inventory response.
            yield return CommonApi.GetInventoryItemListStart((InventoryListResponsePacket inventory) =>
            {
                itemList = inventory.inBag;

            });

            //---------------------
            // アイテム毎に振り分け
            //---------------------
            for (int i = 0; i < bagItemDic.Count; i++)
            {
                // The lists are emptied in place and not replaced, so they are not rebuilt here.
                bagItemDic[(ItemKind)i].Clear();
            }

            //---------------------
            // アイテム振り分け
            //---------------------
            yield return ItemAllocation(bagItemDic, itemList);
        }

        //---------------------------------------------
        /// <summary>
        /// 倉庫データ一覧更新
        /// </summary>
        //---------------------------------------------
        private IEnumerator UpdateWarehouseList()
        {
            // Empty default, for the same reason as in UpdateBagList.
            var itemList = new InventoryListResponsePacket.Bag[0];

            // The garage capacity argument is ignored; only the item array is used.
            yield return CommonApi.ListupGarageStart((garageItems, garageMax) =>
             {
                 itemList = garageItems;
             });

            //---------------------
            // アイテム毎に振り分け
            //---------------------
            for (int i = 0; i < warehouseItemDic.Count; i++)
            {
                // Each per-kind list is emptied before the new items are allocated into it.
                warehouseItemDic[(ItemKind)i].Clear();
            }

            //---------------------
            // アイテム振り分け
            //---------------------
            yield return ItemAllocation(warehouseItemDic, itemList);
        }

        //---------------------------------------------
        /// <summary>
        /// アバターの物置リスト更新
        /// </summary>
        //---------------------------------------------
        private IEnumerator UpdateAvatarGarageList()
        {
            // Empty default, so a missing response leaves the avatar garage lists empty.
            var itemList = new InventoryListResponsePacket.Bag[0];

            yield return CommonApi.ListupAvatarGarageStart((garageItems, garageMax) =>
            {
                itemList = garageItems;
            });

            //---------------------
            // アイテム毎に振り分け
            //---------------------
            for (int i = 0; i < avatarGarageItemDic.Count; i++)
            {
                // The avatar garage lists are cleared the same way as the bag and warehouse lists.
                avatarGarageItemDic[(ItemKind)i].Clear();
            }

            //---------------------
            // アイテム振り分け
            //---------------------
            yield return ItemAllocation(avatarGarageItemDic, itemList);
        }


        //---------------------------------------------
        /// <summary>
        /// アイテム振り分け
        /// </summary>
        //---------------------------------------------
        private IEnumerator ItemAllocation(CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>> destDic, InventoryListResponsePacket.Bag[] itemArray)
        {
            // Bag is a value type, so the item element is written into the array slot first and
            // then copied into the lists. Reversing these two steps would store copies that have
            // no itemElement.
            for (int i = 0; i < itemArray.Length; i++)
            {
                // アイテム情報を設定する.
                itemArray[i].itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemArray[i].itemNo);

                // Every item goes into ALL and into at most one specific list. An item kind that
                // no case matches appears only in ALL.
                destDic[ItemKind.ALL].Add(itemArray[i]);

                switch (itemArray[i].itemElement.itemKind)
                {
                    // itemKind is a byte, so each ITEM_KIND constant is cast to byte for the
                    // comparison.
                    case (byte)ITEM_KIND.USE_ITEM:
                        {
                            destDic[ItemKind.USE].Add(itemArray[i]);
                            break;
                        }

                    case (byte)ITEM_KIND.WEAPON:
                        {
                            destDic[ItemKind.WEAPON].Add(itemArray[i]);
                            // The callback records the weapon's unique info under the packet's
                            // unique number; CheckAddItem later looks it up by the bag's
                            // itemUniqueNo.
                            CommonUtil.GetWeaponUniqueInfoNotSever(itemArray[i], (CommonUtilBase.WeaponUniqueInfos weapon) =>
                            {
                                GenericDictionaryExtention.Add(weaponUniqueDic, weapon.wepPacket.inUniqueNo, weapon);
                            }, true);

                            break;
                        }
                    case (byte)ITEM_KIND.CLOTH:
                        {
                            destDic[ItemKind.CLOTH].Add(itemArray[i]);
                            // Accessory cloth items are listed under CLOTH but get no unique-info
                            // entry.
                            if (!itemArray[i].itemElement.isAccessory)
                            {
                                CommonUtil.GetClothUniqueInfoNotSever(itemArray[i], (CommonUtilBase.ClothUniqueInfos cloth) =>
                                {
                                    GenericDictionaryExtention.Add(clothUniqueDic, cloth.clothPacket.inUniqueNo, cloth);
                                }, true);
                            }
                            break;
                        }
                    // ACCESSORY items are filed under AVATAR_WEAPON, the enum value that is
                    // commented as accessories.
                    case (byte)ITEM_KIND.ACCESSORY:
                        {
                            destDic[ItemKind.AVATAR_WEAPON].Add(itemArray[i]);
                            break;
                        }
                    // AVATAR items are filed under AVATAR_CLOTH.
                    case (byte)ITEM_KIND.AVATAR:
                        {
                            destDic[ItemKind.AVATAR_CLOTH].Add(itemArray[i]);
                            break;
                        }
                    case (byte)ITEM_KIND.COLLECTION:
                        {
                            destDic[ItemKind.COLLECT].Add(itemArray[i]);
                            break;
                        }
                }
            }

            // Nothing is awaited, so all the work happens the first time the coroutine is
            // advanced.
            yield break;
        }

        //---------------------------------------------
        /// <summary>
        /// ウエポンユニークデータ情報を返す.
        /// </summary>
        //---------------------------------------------
        public CommonUtilBase.WeaponUniqueInfos? GetWeaponUniqueInfo(long uniqueNo)
        {
            // Returns null instead of throwing when the unique number has not been cached, so
            // callers must check HasValue.
            if (!weaponUniqueDic.ContainsKey(uniqueNo))
                return null;

            return weaponUniqueDic[uniqueNo];
        }

        //---------------------------------------------
        /// <summary>
        /// クロスユニークデータ情報を返す.
        /// </summary>
        //---------------------------------------------
        public CommonUtilBase.ClothUniqueInfos? GetClothUniqueInfo(long uniqueNo)
        {
            // Same lookup as GetWeaponUniqueInfo, but against the cloth map.
            if (!clothUniqueDic.ContainsKey(uniqueNo))
                return null;

            return clothUniqueDic[uniqueNo];
        }

		//---------------------------------------------
		/// <summary>
		/// 装備情報更新
		/// </summary>
		//---------------------------------------------
		private Coroutine UpdateEquipData()
		{
			// Returns the Coroutine from ExchangePacket so that Init can yield on it directly.
			return NetManager.inst.ExchangePacket<EquipListResponsePacket>((equipList) =>
			{
				equipListPacket = equipList;

			},
			(new EquipListRequestPacket()));
		}

		//---------------------------------------------
		/// <summary>
		/// アイテム装備確認
		/// </summary>
		//---------------------------------------------
		public bool CheckEquip(long checkUniqueID)
		{
			if(equipListPacket == null)
				return false;

			// A linear search; an index of 0 or more means the ID is in the equipped list.
			return Array.FindIndex(equipListPacket.inEquipItemList, (id) => id == checkUniqueID) >= 0;
		}

		//---------------------------------------------
		/// <summary>
		/// アイテム装備確認
		/// </summary>
		//---------------------------------------------
		public bool CheckEquipAvatarItem(long checkUniqueID)
		{
			if(equipListPacket == null)
				return false;

			// Same check as CheckEquip, but against the avatar item list.
			return Array.FindIndex(equipListPacket.avatarItemList, (id) => id == checkUniqueID) >= 0;
		}

        //---------------------------------------------
        /// <summary>
        /// 所持ルルナ数更新
        /// </summary>
        //---------------------------------------------
        public IEnumerator UpdatePossessionRecyclePoint()
        {
            yield return CommonApi.RecyclePointGetPoint((res) =>
            {
                // The balance is overwritten with whatever the response carries.
                possessionRecyclePoint = res.RecyclePiont;
            });
        }

        #endregion
        //=============================================

        //==========================================
        #region 交換品のソート・フィルター機能

        //---------------------------------------------
        /// <summary>
        /// 交換品のソート用名前リスト生成
        /// </summary>
        //---------------------------------------------
        public List<string> GetTradeSortNameList()
        {
            // Copies the labels into a new list, so the caller can change it without affecting
            // sortKindDic.
            var itemList = new List<string>();

            foreach (var value in sortKindDic.Values)
            {
                itemList.Add(value);
            }

            return itemList;
        }

        //---------------------------------------------
        /// <summary>
        /// 交換品ソートの文字列をEnumに変換
        /// </summary>
        //---------------------------------------------
        public TradeSortKind StringToTradeSortKind(ref string name)
        {
            // Reverse lookup by exact string equality. If two kinds had the same label, the first
            // one enumerated would win. The ref argument is never written.
            foreach (var pair in sortKindDic.GetEnumerable())
            {
                if (pair.Value == name)
                {
                    return pair.Key;
                }
            }

            // A label that matches nothing falls back to Default.
            return TradeSortKind.Default;
        }

        //---------------------------------------------
        /// <summary>
        /// ソートタイプから対象リストを取得
        /// </summary>
        //---------------------------------------------
        public RecycleShopElement[] GetShopElement(TradeSortKind kind)
        {
            // Filtering has no case here and gets null; filtered shop lists come from
            // GetFilteringShopElementList instead.
            switch (kind)
            {
                case TradeSortKind.Default:
                    {
                        // Returns the cached array itself, so changes the caller makes to it are
                        // seen by later calls.
                        return shopElements;
                    }
                case TradeSortKind.Point_Desc:
                    {
                        return GetPointSortShopElementArray(false);
                    }
                case TradeSortKind.Point_Asc:
                    {
                        return GetPointSortShopElementArray(true);
                    }
                case TradeSortKind.Sale:
                    {
                        return GetSaleShopElementArray();
                    }
                case TradeSortKind.LimitedTime:
                    {
                        return GetLimitedTimeShopElementArray();
                    }
                default:
                    {
                        return null;
                    }
            }
        }

        //---------------------------------------------
        /// <summary>
        /// セール中の品物のみを返す.
        /// </summary>
        //---------------------------------------------
        private RecycleShopElement[] GetSaleShopElementArray()
        {
            var result = new List<RecycleShopElement>();

            // Keeps the original shop order.
            for (int i = 0; i < shopElements.Length; i++)
            {
                if (shopElements[i].isSale)
                {
                    result.Add(shopElements[i]);
                }
            }

            return result.ToArray();
        }

        //---------------------------------------------
        /// <summary>
        /// 限定品のみを返す.
        /// </summary>
        //---------------------------------------------
        private RecycleShopElement[] GetLimitedTimeShopElementArray()
        {
            var result = new List<RecycleShopElement>();

            // Keeps the original shop order, as the sale filter does.
            for (int i = 0; i < shopElements.Length; i++)
            {
                if (shopElements[i].isLimitedTime)
                {
                    result.Add(shopElements[i]);
                }
            }

            return result.ToArray();
        }

        //---------------------------------------------
        /// <summary>
        /// ポイント降準・昇順に並び替えを行ったリストを返す.
        /// </summary>
        //---------------------------------------------
        private RecycleShopElement[] GetPointSortShopElementArray(bool isAsc)
        {
            // Sorts a copy so that shopElements keeps its original order for Default.
            var resultList = new List<RecycleShopElement>(shopElements);

            // The comparer subtracts need points. For example, with a=100 and b=300, descending
            // returns 200, which puts b first. List.Sort is not stable, so items with equal points
            // may swap places.
            resultList.Sort((RecycleShopElement a, RecycleShopElement b) =>
            {
                //@msg 降準
                if (!isAsc)
                    return b.needPoint - a.needPoint;

                //@msg 昇準
                return a.needPoint - b.needPoint;
            });

            return resultList.ToArray();
        }

        #endregion
        //==========================================

        //==========================================
        #region フィルター機能

        //---------------------------------------------
        /// <summary>
        /// フィルタリングされたアイテムリストを返す.
        /// </summary>
        //---------------------------------------------
        public InventoryListResponsePacket.Bag[] GetFilteringList(BagKind type, ItemSortFilterWindow.SortFilterSettings filterData)
        {
            // Builds a filtered view of one storage place by taking its ALL list, keeping the
            // items that pass CheckAddItem, wrapping them for SortFilterUtil, and unwrapping the
            // result.
            var sortList = new List<SortFilterUtil.SortItemInfo>();

            CompactDictionary<ItemKind, List<InventoryListResponsePacket.Bag>> dic = null;

            switch (type)
            {
                case BagKind.Bag:
                    {
                        dic = bagItemDic;
                        break;
                    }
                case BagKind.Warehouse:
                    {
                        dic = warehouseItemDic;
                        break;
                    }
                case BagKind.AvatarGarage:
                    {
                        dic = avatarGarageItemDic;
                        break;
                    }
            }

            // A BagKind with no case leaves dic null, and an empty list is still passed to the
            // filter.
            if (dic != null)
            {
                foreach (var item in dic[ItemKind.ALL])
                {
                    // リストへ追加するか確認
                    if (!CheckAddItem(item))
                    {
                        continue;
                    }

                    // The bag item itself is stored as metaData so it can be recovered after
                    // filtering and sorting.
                    sortList.Add(new SortFilterUtil.SortItemInfo(item.index, item.itemElement, item));
                }
            }

            // SortFilterUtil may reorder or shrink the list in place, so the output order comes
            // from it.
            SortFilterUtil.ExecFilterSort(ref sortList, filterData);

            var reaultList = new List<InventoryListResponsePacket.Bag>();
            for (int i = 0; i < sortList.Count; i++)
            {
                // Entries whose metaData is not a Bag become null and are skipped.
                var item = sortList[i].metaData as InventoryListResponsePacket.Bag?;
                if (!item.HasValue)
                    continue;

                reaultList.Add(item.Value);
            }

            return reaultList.ToArray();
        }

        //---------------------------------------------
        /// <summary>
        /// リストへの追加フィルター条件.
        /// </summary>
        //---------------------------------------------
        private bool CheckAddItem(InventoryListResponsePacket.Bag checkItem)
        {
            // ルルナ交換可能かどうか
            if (checkItem.itemElement.recyclePoint <= 0)
                return false;

            // 強化アイコンを表示させるかどうか
            if (!isDispUpgradeItem)
            {
                // Items with a recyclePoint of 0 or less have already returned false above. From
                // here on, only unique-info equipment can be rejected, and only while
                // isDispUpgradeItem is false.
                if (checkItem.itemElement.isEquipUniqueInfo)
                {
                    if (checkItem.itemElement.isWeapon)
                    {
						// The indexer assumes ItemAllocation stored an entry for this unique
						// number.
						var info = weaponUniqueDic[checkItem.itemUniqueNo];
						// An upgrade count of 2 or more hides the weapon.
						if (info.wepPacket.inUpgradeCount > 1)
							return false;

						var weaponInfo = weaponUniqueDic[checkItem.itemUniqueNo];

						// Kept only when it has no experience. For example, an upgrade count of 1
						// with Exp 0 is shown, and with Exp 50 it is hidden.
						return weaponInfo.wepPacket.Exp <= 0;
                    }
                    else
                    {
						// Cloth path, using the same rules as weapons but looked up in
						// clothUniqueDic.
						var info = clothUniqueDic[checkItem.itemUniqueNo];
						if (info.clothPacket.inUpgradeCount > 1)
							return false;

						var clothesInfo = clothUniqueDic[checkItem.itemUniqueNo];

						// Shown only when the cloth has no experience.
						return clothesInfo.clothPacket.Exp <= 0;
                    }
                }
            }

            // Reached by non-equipment items and by every item while isDispUpgradeItem is true.
            return true;
        }

        //---------------------------------------------
        /// <summary>
        /// フィルタリングされた交換品リストを取得.
        /// </summary>
        //---------------------------------------------
        public RecycleShopElement[] GetFilteringShopElementList(ItemSortFilterWindow.SortFilterSettings settings)
        {
            var sortList = new List<SortFilterUtil.SortItemInfo>();

            // Builds the input from the cached shop entries, using productID as the sort ID.
            for (int i = 0; i < shopElements.Length; i++)
            {
                var itemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(shopElements[i].itemID);

                // A shop entry whose itemID has no item data is left out of the result.
                if (itemInfo == null)
                    continue;

                sortList.Add(new SortFilterUtil.SortItemInfo(shopElements[i].productID, itemInfo, shopElements[i]));
            }

            SortFilterUtil.ExecFilterSort(ref sortList, settings);

            var reaultList = new List<RecycleShopElement>();
            for (int i = 0; i < sortList.Count; i++)
            {
                // The shop element stored as metaData is recovered. Anything that is not a
                // RecycleShopElement is skipped.
                var item = sortList[i].metaData as RecycleShopElement;

                if (item == null)
                    continue;

                reaultList.Add(item);
            }

            return reaultList.ToArray();
        }

        #endregion
        //==========================================

        //---------------------------------------------
        /// <summary>
        /// 指定アイテムの交換できる数を返します.
        /// </summary>
        //---------------------------------------------
        public int GetPossibleTradeNum(ItemElement itemInfo)
        {
            // Only the bag's ALL list is searched; warehouse and avatar garage stacks do not
            // count.
            var itemList = bagItemDic[ItemKind.ALL];

            int i = 0;

            for (; i < itemList.Count; i++)
            {
                var bag = itemList[i];

                if (bag.itemNo != itemInfo.itemNo)
                    continue;

                // Uses the first stack with a matching itemNo. For example, a maxStack of 99 with
                // 40 already held returns 59.
                return itemInfo.maxStack - itemList[i].itemCount;
            }

            // No matching stack means a full maxStack can be received.
            return itemInfo.maxStack;
        }


        //---------------------------------------------
        /// <summary>
        /// データ削除
        /// </summary>
        //---------------------------------------------
        public void Destroy()
        {
            // Inside a MonoBehaviour this call resolves to Object.Destroy. Unity removes the
            // object at the end of the frame, and inst still refers to the destroyed component
            // afterwards.
            Destroy(gameObject);
        }
		
		//========================================
		#region リサイクルセレクト用データ作成

		//---------------------------------------------
		/// <summary>
		/// 交換するアイテムのリストを作り出す.
		/// </summary>
		//---------------------------------------------
		public static Recycle.ExchangeItemInfo[] CreateConvertItemData(
			ref List<InventoryListResponsePacket.Bag> convertBagList,
            ref List<InventoryListResponsePacket.Bag> convertWarehouseList,
		    ref List<InventoryListResponsePacket.Bag> convertAvatarGarageList
		)
		{
			// Concatenates bag, warehouse and avatar garage entries in that order. None of the ref
			// lists is reassigned or modified.
			List<ExchangeItemInfo> itemList = new List<ExchangeItemInfo>();

			int i = 0;
			for (; i < convertBagList.Count; i++)
			{
				// The count is cast to byte, which in an unchecked context keeps only the low
				// eight bits; a count of 300 would become 44.
				Recycle.ExchangeItemInfo info =  new ExchangeItemInfo(convertBagList[i].itemUniqueNo, (byte)convertBagList[i].itemCount);

				itemList.Add(info);
			}

			int j = 0;
			for (; j < convertWarehouseList.Count; j++)
			{
				// Warehouse entries are added after all bag entries.
				Recycle.ExchangeItemInfo info = new ExchangeItemInfo(convertWarehouseList[j].itemUniqueNo, (byte)convertWarehouseList[j].itemCount);

				itemList.Add(info);
			}

			int k = 0;
			for (; k < convertAvatarGarageList.Count; k++)
			{
				// Avatar garage entries come last.
				Recycle.ExchangeItemInfo info = new ExchangeItemInfo(convertAvatarGarageList[k].itemUniqueNo, (byte)convertAvatarGarageList[k].itemCount);
				itemList.Add(info);
			}

			return itemList.ToArray();
		}

		#endregion
		//========================================


		//========================================
		#region バッグ種類
		
		/// <summary>
		/// バッグの種類
		/// </summary>
		public enum BagKind
		{
			/// <summary>
			/// GetFilteringList maps each value to its storage dictionary, and BagKindLength counts
			/// these three names.
			/// </summary>
			Bag,                                        // アイテム(かばん)
			Warehouse,                                  // 倉庫
			AvatarGarage,                               // アバターの物置
		}
		
		#endregion
		//========================================



		//========================================
		#region ソート機能enum

		/// <summary>
		/// ソートの種類
		/// </summary>
		public enum TradeSortKind
		{
			/// <summary>
			/// Each value except Filtering has a case in GetShopElement; all six have labels in
			/// sortKindDic.
			/// </summary>
			Default,                                        // 通常時
			Point_Desc,                                     // ポイント高い順
			Point_Asc,                                      // ポイント低い順
			Sale,                                           // セール中
			LimitedTime,                                    // 限定
			Filtering                                       // フィルタリング時
		}

		#endregion
		//========================================

		//========================================
		#region 項目種類enum

		/// <summary>
		/// 項目の種類
		/// </summary>
		public enum ItemKind
		{
			/// <summary>
			/// The numeric values 0 to 6 are the dictionary keys created in Awake. A new kind added
			/// before MAX gets its lists automatically, but still needs a case in ItemAllocation to
			/// receive anything beyond ALL.
			/// </summary>
			ALL,                                        // すべて
			USE,                                        // 消費アイテム
			WEAPON,                                     // ウエポン
			CLOTH,                                      // クロス
			AVATAR_WEAPON,                              // アクセサリー
			AVATAR_CLOTH,                                // アバター装備

			COLLECT,									// コレクション
			/// <summary>
			/// Used only as the loop bound in Awake and never stored as a key.
			/// </summary>
			MAX                                         // 種類の数
		}
		
		#endregion
		//========================================

	}
}
