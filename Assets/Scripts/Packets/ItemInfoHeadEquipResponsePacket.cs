/// <summary>
/// Head equipment item info reply, holding only the item's unique number.
/// </summary>
[Packet(PacketType.ITEM_INFO_HEAD_EQUIP_RES)]
public class ItemInfoHeadEquipResponsePacket : ResponsePacket
{
	public long inUniqueNo;
}
