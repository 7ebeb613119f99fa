/// <summary>
/// Asks to open a house slot by index. The reply's result converts implicitly to ServerApiResult.
/// </summary>
[Packet(PacketType.GUILD_ROOM_HOUSE_SLOT_OPEN_REQ, typeof(GuildRoomHouseSlotOpenResponsePacket))]
public class GuildRoomHouseSlotOpenRequestPacket : RequestPacket
{
	public int open_slot_index;
	public int arg0;

	/// <summary>
	/// Sets arg0, leaving open_slot_index at 0.
	/// </summary>
	public GuildRoomHouseSlotOpenRequestPacket(int arg0)
	{
		this.arg0 = arg0;
	}

	public GuildRoomHouseSlotOpenRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_SLOT_OPEN_RES)]
public class GuildRoomHouseSlotOpenResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomHouseSlotOpenResponsePacket packet)
	{
		return packet.result;
	}
}
