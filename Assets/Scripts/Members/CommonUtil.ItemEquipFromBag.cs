using System;
using System.Collections;

public partial class CommonUtil
{
	/// <summary>
	/// Puts on an item of the bag where it belongs: the equipped list and the equip point of the
	/// item are looked up first, then the item is equipped as by the full ItemEquip.
	/// </summary>
	public static IEnumerator ItemEquip(Action<EquipPutOnResponsePacket> ret, InventoryListResponsePacket.Bag equip_bag, InventoryListResponsePacket.Bag[] bag_items)
	{
		EquipListResponsePacket equipList = null;
		yield return GetEquipList(list => { equipList = list; });

		EquipPutOnRequestPacket.EquipPoint? point = null;
		yield return GetEquipPoint(p => { point = p; }, equip_bag.itemNo, bag_items);

		yield return ItemEquip(ret, equip_bag, bag_items, point, equipList);
	}
}
