/*
 * Holds the avatar items in the bag, the warehouse and the avatar warehouse, each split into one
 * list per AvatarKind, along with their frame counts and the unique numbers of equipped items.
 * Exec drives a whole session: it builds the component, loads the three storage lists and then the
 * equip list behind a connect dialog, runs the top menu until it closes, and finally destroys the
 * object and clears the static instance. Init must run before any list update, because the updates
 * clear and fill the per-kind lists that Init creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AvatarWareHouse {
    public partial class AvatarWarehouseManager : MonoBehaviour {

        /// <summary>
        /// Assigned and cleared only by Exec; Create alone does not set it, so a component made
        /// only through Create is not returned by Instance.
        /// </summary>
        private static AvatarWarehouseManager inst;

        // 倉庫ボックスから8枠移動の上限
        private int one_transferLimit;
        // ショップボックスから8枠移動の上限
        private int shopToAvatarWareHouse_One_transferLimit;
        // ショップボックスから移動ボタンの表示フラグ
        private int isDispTransferButton;

        // バッグリストアイテムをAvatarKind毎に分けたリスト
        [SerializeField]
        public CompactDictionary<AvatarKind, List<InventoryListResponsePacket.Bag>> bagItemDic;
        // 現在のバッグ枠数
        private int bagMaxFrame;
        // 現在のバッグ使用枠数
        private int bagUseFrame;
        // バッグ重量
        private int weight;

        // 倉庫リストアイテムをAvatarKind毎に分けたリスト
        [SerializeField]
        public CompactDictionary<AvatarKind, List<InventoryListResponsePacket.Bag>> warehouseItemDic;

        // 現在の倉庫枠数
        private int warehouseMaxFrame;
        // 現在の倉庫使用枠数
        private int warehouseUseFrame;


        // 服ボックスアイテムをAvatarKind毎に分けたリスト
        [SerializeField]
        public CompactDictionary<AvatarKind, List<InventoryListResponsePacket.Bag>> avatarWarehouseItemDic;

        // 現在の服ボックス枠数
        private int avatarWarehouseMaxFrame;
        // 現在の服ボックス使用枠数
        private int avatarWarehouseUseFrame;

        /// <summary>
        /// 装備中アイテム一覧
        /// </summary>
        private long[] equipList;

        public bool IsDispShopBoxTransferButton {
            get {
                // True only when the loaded flag is exactly 1; any other value, including the
                // fallback 0 used when the constant is absent, hides the button.
                return isDispTransferButton == 1 ? true : false;
            }
        }

        /// <summary>
        /// AvatarWarehouseManager インスタンスを取得
        /// </summary>
        public static AvatarWarehouseManager Instance {
            get {
                return inst; 
            }
        }

        public int BagMaxFrame {
            get { return bagMaxFrame; }
        }

        public int BagUseFrame {
            get { return bagUseFrame; }
        }

        public int BagWeight {
            get { return weight; }
        }

        public int WarehouseMaxFrame {
            get { return warehouseMaxFrame; }
        }

        public int WarehouseUseFrame {
            get { return warehouseUseFrame; }
        }

        public int AvatarWarehouseMaxFrame {
            get { return avatarWarehouseMaxFrame; }
        }

        public int AvatarWarehouseUseFrame {
            get { return avatarWarehouseUseFrame; }
        }

        /// <summary>
        /// 衣装室 メインコンポーネントクリエイト
        /// </summary>
        public static AvatarWarehouseManager Create() {

            var ins = new GameObject("DalleTec.AvatarWarehouseManager").AddComponent<AvatarWarehouseManager>();
            // Create runs Init itself, so the returned component already has its per-kind lists
            // and limits.
            ins.Init();
            return ins;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init() {

            // 生成Dictionary初期化
            bagItemDic = new CompactDictionary<AvatarKind, List<InventoryListResponsePacket.Bag>>();

            // Adds one empty list for each kind from All up to but not including MAX, 26 lists in
            // all, so later code can index any kind without checking for a missing key.
            for (int i = 0; i < (int)AvatarKind.MAX; i++) {
                GenericDictionaryExtention.Add(bagItemDic, (AvatarKind)i, new List<InventoryListResponsePacket.Bag>());
            }

            // 生成Dictionary初期化
            warehouseItemDic = new CompactDictionary<AvatarKind, List<InventoryListResponsePacket.Bag>>();

            for (int i = 0; i < (int)AvatarKind.MAX; i++) {
                GenericDictionaryExtention.Add(warehouseItemDic, (AvatarKind)i, new List<InventoryListResponsePacket.Bag>());
            }

            // 生成Dictionary初期化
            avatarWarehouseItemDic = new CompactDictionary<AvatarKind, List<InventoryListResponsePacket.Bag>>();

            for (int i = 0; i < (int)AvatarKind.MAX; i++) {
                GenericDictionaryExtention.Add(avatarWarehouseItemDic, (AvatarKind)i, new List<InventoryListResponsePacket.Bag>());
            }

            // 倉庫ボックスから8枠移動の上限設定
            ConstElement transferLimit = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AVATAR_WAREHOUSE_ONE_TRANSFER_MAX);
            // The constant's first value is parsed as an int, so a non-numeric value makes
            // int.Parse throw; when the constant is absent, the limit falls back to 30.
            one_transferLimit = transferLimit != null ? int.Parse(transferLimit.value[0]) : 30;

            // ショップボックスから8枠移動の上限設定
            ConstElement shopTransferLimit = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AVATAR_WAREHOUSE_SHOP_ONE_TRANSFER_MAX);
            // Same lookup with a fallback of 50; this number is only used to format the shop-box
            // transfer messages.
            shopToAvatarWareHouse_One_transferLimit = shopTransferLimit != null ? int.Parse(shopTransferLimit.value[0]) : 50;

            // ショップBOX転送フラグ設定
            ConstElement shopButtonFlag = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AVATAR_WAREHOUSE_SHOP_BUTTON_FLAG);
            // The fallback 0 keeps IsDispShopBoxTransferButton false.
            isDispTransferButton = shopButtonFlag != null ? int.Parse(shopButtonFlag.value[0]) : 0;
        }

        /// <summary>
        /// コルーチン処理
        /// </summary>
        public static System.Collections.IEnumerator Exec() {

            inst = Create();

            // Create already ran Init; this second call rebuilds the three dictionaries with fresh
            // empty lists and reloads the limits before anything is fetched.
            inst.Init();

            CommonUtilBase.CreateConnectDialog();

            // The storage lists load first and the equip list second, so CheckEquip has data
            // before any menu opens.
            yield return inst.StartCoroutine(inst.UpdateAvatarItemList());

            yield return inst.StartCoroutine(inst.UpdateEquipList());

            CommonUtilBase.DeleteConnectDialog();

            // Does not continue until the top menu object is gone; the empty delegate satisfies
            // TopMenuExec's unconditional call to its callback.
            yield return inst.StartCoroutine(inst.TopMenuExec(delegate () { }));

            Destroy(inst.gameObject);

            // From here on, Instance returns null.
            inst = null;
        }

        /// <summary>
        /// アバター装備中判定
        /// </summary>
        /// <param name="uniqueNo">検索UniqueNo</param>
        public bool CheckEquip(long uniqueNo) {

            // Scans the equipped unique numbers in order and returns true on the first match.
            // equipList is only filled by UpdateEquipList, so this must be called after that
            // coroutine has run.
            for (int i = 0; i < equipList.Length; i++) {
                if (equipList[i] != uniqueNo)
                    continue;

                return true;
            }

            return false;
        }
    }
}
