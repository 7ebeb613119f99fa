/*
 * Reloads the three storage lists from the server, one request for each, and refills the per-kind
 * dictionaries. Each update stores the frame counts from its response, empties every per-kind
 * list, and then passes the fetched items to ItemAllocation. The bag update also totals the bag
 * weight. Init must have run first, since the clearing loops index every kind.
 */
using System.Collections.Generic;

namespace AvatarWareHouse {
    public partial class AvatarWarehouseManager {
        /// <summary>
        /// 装備リスト取得＋アバターBOXリスト取得
        /// </summary>
        public System.Collections.IEnumerator UpdateAvatarItemList() {

            // Runs in a fixed order, bag, then warehouse, then avatar warehouse, and each fetch
            // finishes before the next one starts.
            yield return UpdateBagList();

            yield return UpdateWarehouseList();

            yield return UpdateAvatarWarehouseList();
        }

        /// <summary>
        /// バッグ装備情報の取得
        /// </summary>
        public System.Collections.IEnumerator UpdateBagList() {

            // Starts as an empty array, so if the callback never assigns it, allocation and the
            // weight loop see zero items and the bag lists end up empty.
            InventoryListResponsePacket.Bag[] itemList = new InventoryListResponsePacket.Bag[0];

            yield return CommonApi.GetInventoryItemListStart(delegate (InventoryListResponsePacket inventory) {
                itemList = inventory.inBag;
                bagMaxFrame = inventory.inBagFrameCount;
                // Frame counts come straight from the response, not from how many items
                // ItemAllocation later keeps.
                bagUseFrame = inventory.inBagItemCount;
            });

            if (bagItemDic.Count > 0) {
                // バッグ装備リストを削除する
                for (int i = 0; i < (int)AvatarKind.MAX; i++) {
                    // After Init every kind has a list, so this empties all of them before
                    // refilling; without it, each refresh would add the same items again.
                    bagItemDic[(AvatarKind)i].Clear();
                }
            }

            // アイテムリストの振り分け
            ItemAllocation(bagItemDic, itemList);
            // ItemAllocation must run first, because it fills in itemElement, which the weight
            // loop reads. Example: 3 items of weight 2 plus 1 item of weight 5 gives 11. Items
            // skipped by allocation are still counted when they have master data.
            weight = 0;

            for (int i = 0; i < itemList.Length; i++) {
                // アイテムの重量計算
                if (itemList[i].itemElement == null) {
                    continue;
                }
                weight += itemList[i].itemElement.weight * itemList[i].itemCount;
            }
        }

        /// <summary>
        /// 倉庫装備情報の取得
        /// </summary>
        public System.Collections.IEnumerator UpdateWarehouseList() {

            InventoryListResponsePacket.Bag[] itemList = new InventoryListResponsePacket.Bag[0];

            yield return CommonApi.ListupGarageStart(delegate (InventoryListResponsePacket.Bag[] garageItems, int capacity) {
                warehouseMaxFrame = capacity;
                // Used frames are the length of the returned garage array, so items that
                // ItemAllocation skips are still counted.
                warehouseUseFrame = garageItems.Length;

                itemList = garageItems;
            });

            if (warehouseItemDic.Count > 0) {
                // 倉庫装備リストを削除する
                for (int i = 0; i < (int)AvatarKind.MAX; i++) {
                    warehouseItemDic[(AvatarKind)i].Clear();
                }
            }
            ItemAllocation(warehouseItemDic, itemList);
        }

        /// <summary>
        /// アバターBOX装備情報の取得
        /// </summary>
        public System.Collections.IEnumerator UpdateAvatarWarehouseList() {

            InventoryListResponsePacket.Bag[] itemList = new InventoryListResponsePacket.Bag[0];

            yield return NetManager.inst.ExchangePacket(delegate (AvatarGarage.AvatarGarageGetInfoResponsePacket garageInfo) {

                avatarWarehouseMaxFrame = garageInfo.Capacity;
                // As with the warehouse, used frames count every returned item, including ones
                // that are not avatar items.
                avatarWarehouseUseFrame = garageInfo.GarageItems.Length;
                itemList = garageInfo.GarageItems;

            }, new AvatarGarage.AvatarGarageGetInfoRequestPacket());

            if (avatarWarehouseItemDic.Count > 0) {
                // 服ボックス装備リストを削除する
                for (int i = 0; i < (int)AvatarKind.MAX; i++) {
                    avatarWarehouseItemDic[(AvatarKind)i].Clear();
                }
            }
            ItemAllocation(avatarWarehouseItemDic, itemList);
        }

    }
}
