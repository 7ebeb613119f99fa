/// <summary>
/// Carries no fields. Its reply holds the house level as one int.
/// </summary>
[Packet(PacketType.GUILD_ROOM_HOUSE_LEVEL_GET_REQ, typeof(GuildRoomHouseLevelGetResponsePacket))]
public class GuildRoomHouseLevelGetRequestPacket : RequestPacket
{
	public GuildRoomHouseLevelGetRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_LEVEL_GET_RES)]
public class GuildRoomHouseLevelGetResponsePacket : ResponsePacket
{
	public int level;
}
