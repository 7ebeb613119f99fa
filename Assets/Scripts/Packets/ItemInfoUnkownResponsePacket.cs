/// <summary>
/// Reply tagged ITEM_INFO_UNKOWN_RES, holding only the item's unique number.
/// </summary>
[Packet(PacketType.ITEM_INFO_UNKOWN_RES)]
public class ItemInfoUnkownResponsePacket : ResponsePacket
{
	public long inUniqueNo;
}
