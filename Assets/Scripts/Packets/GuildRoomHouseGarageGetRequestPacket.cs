/// <summary>
/// Carries no fields. Its reply returns garage contents as InventoryListResponsePacket.Bag entries.
/// </summary>
[Packet(PacketType.GUILD_ROOM_HOUSE_GARAGE_GET_REQ, typeof(GuildRoomHouseGarageGetResponsePacket))]
public class GuildRoomHouseGarageGetRequestPacket : RequestPacket
{
	public GuildRoomHouseGarageGetRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_GARAGE_GET_RES)]
public class GuildRoomHouseGarageGetResponsePacket : ResponsePacket
{
	public InventoryListResponsePacket.Bag[] dataS;
}
