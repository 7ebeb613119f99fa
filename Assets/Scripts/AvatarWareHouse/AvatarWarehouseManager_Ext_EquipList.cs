/*
 * Fetches the equipped avatar items from the server and stores their unique numbers in equipList,
 * which CheckEquip scans.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AvatarWareHouse {
    public partial class AvatarWarehouseManager {
        public IEnumerator UpdateEquipList() {

            yield return NetManager.inst.ExchangePacket(delegate (EquipListResponsePacket response) {
                equipList = response.avatarItemList;
            }, new EquipListRequestPacket());
        }
    }
}
