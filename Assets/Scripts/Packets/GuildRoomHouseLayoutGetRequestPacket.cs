/// <summary>
/// Carries no fields. Its reply returns the house layout as a GuildRoomLayoutInfo array.
/// </summary>
[Packet(PacketType.GUILD_ROOM_HOUSE_LAYOUT_GET_REQ, typeof(GuildRoomHouseLayoutGetResponsePacket))]
public class GuildRoomHouseLayoutGetRequestPacket : RequestPacket
{
	public GuildRoomHouseLayoutGetRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_LAYOUT_GET_RES)]
public class GuildRoomHouseLayoutGetResponsePacket : ResponsePacket
{
	public GuildRoomLayoutInfo[] info;
}
