/*
 * Coroutine helpers that fetch item details from the server and decide whether an item may be put
 * on. The cloth helpers subscribe a handler to NetManager's packet event and send a request. They
 * then yield each frame until a clothing response with the requested unique number arrives,
 * unsubscribe, and pass that packet to the callback. The weapon helper maps the looked-up
 * weapon_type to a name. The equip helper fills in the equip point and equipment list when they
 * are not supplied, then sends a put-on request only when the slot rules allow it.
 */
using System;
using System.Collections;

using CommonEquipPoint = EquipPutOnRequestPacket.EquipPoint;

public partial class CommonUtil : CommonApiBase
{
    #region Weapon
    public static IEnumerator GetWeaponTypeName(long item_uid, bool isWeapon, Action<string> dst)
    {
        if (!isWeapon)
        {
            // Non-weapons get an empty name at once, without any server lookup.
            dst(string.Empty);
            yield break;
        }

        yield return CommonUtil.GetWeaponUniqueInfoInAuction(item_uid, 0L, (uid, res) =>
        {
            WeaponTypeElement el = GlobalResources.GLOBAL_RESOURCES.wepTypeData.find(res.weapon_type);
            // If the weapon type is not found in wepTypeData, dst is never called.
            if (el != null)
                dst(el.name);
        });
    }
    #endregion

    #region Cloth
    public static IEnumerator GetClothUniqueInfoInDoors(long uid, Action<long, ItemInfoClothingResponsePacket> dst)
    {
        // Reception processing
        ItemInfoClothingResponsePacket clothRes = null;
        PacketRecieveHandler reciveClothInfo = (packetType, packet) =>
        {
            if (packet is ItemInfoClothingResponsePacket)
            {
                // Responses for other unique numbers are ignored, so waiting coroutines for
                // different items only pick up their own reply.
                if (((ItemInfoClothingResponsePacket)packet).inUniqueNo == uid)
                {
                    clothRes = (ItemInfoClothingResponsePacket)packet;
                }
            }
        };
        // Register
        NetManager.inst.packetRecieveEvent += reciveClothInfo;

        ItemInfoRequestPacket cloth_info_request = new ItemInfoRequestPacket(uid);
        // The handler is registered before sending, so it is already in place when the reply is
        // dispatched.
        NetManager.inst.SendPacket(cloth_info_request, true);

        // Wait
        while (clothRes == null)
            yield return null;

        // Unsubscribe
        NetManager.inst.packetRecieveEvent -= reciveClothInfo;

        if (dst != null)
            dst(uid, clothRes);
    }

    public static IEnumerator GetClothUniqueInfoInAuction(long uid, long display_no,
        Action<long, ItemInfoClothingResponsePacket> dst)
    {
        // Reception processing
        ItemInfoClothingResponsePacket clothRes = null;
        PacketRecieveHandler reciveClothInfo = (packetType, packet) =>
        {
            if (packet is ItemInfoClothingResponsePacket)
            {
                if (((ItemInfoClothingResponsePacket)packet).inUniqueNo == uid)
                {
                    clothRes = (ItemInfoClothingResponsePacket)packet;
                }
            }
        };
        // Register
        NetManager.inst.packetRecieveEvent += reciveClothInfo;

        // The auction detail request also uses display_no, but the reply is still matched as a
        // clothing info packet by unique number.
        AuctionItemDetailRequest cloth_info_request2 = new AuctionItemDetailRequest(uid, display_no);
        NetManager.inst.SendPacket(cloth_info_request2, true);

        // Wait
        while (clothRes == null)
            yield return null;

        // Unsubscribe
        NetManager.inst.packetRecieveEvent -= reciveClothInfo;

        if (dst != null)
            dst(uid, clothRes);
    }
    #endregion

    #region Equip
    /// <summary>
    /// Check whether the item may be equipped alongside the current weapon and equip it if allowed
    /// </summary>
    public static IEnumerator AllowedToDuplicateEquip(InventoryListResponsePacket.Bag equip_bag, InventoryListResponsePacket.Bag[] bag_items, Action<EquipPutOnResponsePacket> ret,
        CommonEquipPoint? point = null, EquipListResponsePacket EqListPacket = null)
    {
        EquipPutOnResponsePacket equipPutOnResPacket = new EquipPutOnResponsePacket();
        // A result of 0 is what ret receives when no equip request is sent.
        equipPutOnResPacket.inResult = 0;

        // Check the equipment point of the item you want to wear
        if (!point.HasValue)
        {
            // GetEquipPoint resolves the slot from the item number and the bag contents.
            yield return GetEquipPoint(point_ =>
            {
                point = point_;
            }, equip_bag.itemNo, bag_items);
        }

        // Request an equipment list
        if (EqListPacket == null)
        {
            yield return GetEquipList(equipList =>
            {
                EqListPacket = equipList;
            });
        }

        // Find the item equipped in the first slot
        InventoryListResponsePacket.Bag? equipped = null;
        ItemElement el = null;
        // Only the first entry of the equipment list is examined, so the list must hold at least
        // one entry.
        long uid = EqListPacket.inEquipItemList[0];

        foreach (var bag in bag_items)
        {
            if (bag.itemUniqueNo == uid)
            {
                equipped = bag;
                break;
            }
        }

        // el stays null when the first-slot item is not in bag_items, and that blocks a WEPON2
        // equip.
        if (equipped.HasValue)
            el = GlobalResources.GLOBAL_RESOURCES.itemData.find(equipped.Value.itemNo);

        // Weapon 2 needs a one-handed weapon equipped first
        if (point != CommonEquipPoint.WEPON2 || (el != null && el.dualEquip))
        {
            // Equip
            yield return NetManager.inst.ExchangePacket<EquipPutOnResponsePacket>(res =>
            {
                equipPutOnResPacket = res;
            }, new EquipPutOnRequestPacket(equip_bag.itemUniqueNo, (int)point.Value));
        }

        // For example, with point WEPON2 and a first-slot item whose dualEquip is false, no
        // request is sent and ret receives inResult 0.
        ret(equipPutOnResPacket);
    }
    #endregion
}
