/// <summary>
/// Sends a lock flag for one house slot. The reply's result converts implicitly to ServerApiResult.
/// </summary>
[Packet(PacketType.GUILD_ROOM_HOUSE_SLOT_LOCK_REQ, typeof(GuildRoomHouseSlotLockResponsePacket))]
public class GuildRoomHouseSlotLockRequestPacket : RequestPacket
{
	public int slot_index;
	public bool lock_start;
	public int arg0;
	public bool arg1;

	/// <summary>
	/// Sets arg0 and arg1 only, so slot_index stays 0 and lock_start stays false.
	/// </summary>
	public GuildRoomHouseSlotLockRequestPacket(int arg0, bool arg1)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
	}

	public GuildRoomHouseSlotLockRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_SLOT_LOCK_RES)]
public class GuildRoomHouseSlotLockResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomHouseSlotLockResponsePacket packet)
	{
		return packet.result;
	}
}
