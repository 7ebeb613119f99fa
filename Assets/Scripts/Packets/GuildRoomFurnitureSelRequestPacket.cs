[Packet(PacketType.GUILD_ROOM_FURNITURE_SEL_REQ, typeof(GuildRoomFurnitureSelResponsePacket))]
public class GuildRoomFurnitureSelRequestPacket : RequestPacket
{
	public long item_no;

	public GuildRoomFurnitureSelRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_FURNITURE_SEL_RES)]
public class GuildRoomFurnitureSelResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomFurnitureSelResponsePacket packet)
	{
		return packet.result;
	}
}
