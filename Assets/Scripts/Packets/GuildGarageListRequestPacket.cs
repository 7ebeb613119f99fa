/// <summary>
/// A request with no fields of its own for the guild garage. The reply carries bag arrays,
/// capacity, max_bags and a result.
/// </summary>
[Packet(PacketType.GUILD_GARAGE_LIST_REQ, typeof(GuildGarageListResponsePacket))]
public class GuildGarageListRequestPacket : RequestPacket
{
	public GuildGarageListRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_GARAGE_LIST_RES)]
public class GuildGarageListResponsePacket : ResponsePacket
{
	/// <summary>
	/// dataS and bags reuse InventoryListResponsePacket.Bag, and result reuses
	/// GarageListResponsePacket.Result.
	/// </summary>
	public InventoryListResponsePacket.Bag[] dataS;
	public int capacity;
	public GarageListResponsePacket.Result result;
	public InventoryListResponsePacket.Bag[] bags;
	public int max_bags;
}
