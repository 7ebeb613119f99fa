/// <summary>
/// Sends a layout start flag and gets back a result code that converts implicitly to
/// ServerApiResult.
/// </summary>
[Packet(PacketType.GUILD_ROOM_HOUSE_LAYOUT_START_REQ, typeof(GuildRoomHouseLayoutStartResponsePacket))]
public class GuildRoomHouseLayoutStartRequestPacket : RequestPacket
{
	public bool change_start;
	public bool arg0;

	/// <summary>
	/// Sets arg0, not change_start, so change_start stays false unless assigned afterwards.
	/// </summary>
	public GuildRoomHouseLayoutStartRequestPacket(bool arg0)
	{
		this.arg0 = arg0;
	}

	public GuildRoomHouseLayoutStartRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_LAYOUT_START_RES)]
public class GuildRoomHouseLayoutStartResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomHouseLayoutStartResponsePacket packet)
	{
		return packet.result;
	}
}
