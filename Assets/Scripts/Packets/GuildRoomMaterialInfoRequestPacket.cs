/// <summary>
/// Carries no fields. Its reply returns guild room materials as a GuildRoomMaterialInfo array.
/// </summary>
[Packet(PacketType.GUILD_ROOM_MATERIAL_INFO_REQ, typeof(GuildRoomMaterialInfoResponsePacket))]
public class GuildRoomMaterialInfoRequestPacket : RequestPacket
{
	public GuildRoomMaterialInfoRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_MATERIAL_INFO_RES)]
public class GuildRoomMaterialInfoResponsePacket : ResponsePacket
{
	public GuildRoomMaterialInfo[] item_array;
}
