/// <summary>
/// Sends an unsigned item id and pairs with the empty UseItemResponsePacket.
/// </summary>
[Packet(PacketType.USE_ITEM_REQ, typeof(UseItemResponsePacket))]
public class UseItemRequestPacket : RequestPacket
{
	public uint itemid;

	public UseItemRequestPacket()
	{
	}

	public UseItemRequestPacket(uint itemid)
	{
		this.itemid = itemid;
	}
}

[Packet(PacketType.USE_ITEM_RES)]
public class UseItemResponsePacket : ResponsePacket
{
}
