/// <summary>
/// Applies a time item, given by unique id, to a house slot. The reply's result converts implicitly
/// to ServerApiResult.
/// </summary>
[Packet(PacketType.GUILD_ROOM_HOUSE_TIME_ITEM_REQ, typeof(GuildRoomHouseTimeItemResponsePacket))]
public class GuildRoomHouseTimeItemRequestPacket : RequestPacket
{
	public int slot_id;
	public long item_unique_id;
	public int arg0;
	public long arg1;

	/// <summary>
	/// Sets arg0 and the long arg1 only, so slot_id and item_unique_id stay 0.
	/// </summary>
	public GuildRoomHouseTimeItemRequestPacket(int arg0, long arg1)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
	}

	public GuildRoomHouseTimeItemRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_TIME_ITEM_RES)]
public class GuildRoomHouseTimeItemResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomHouseTimeItemResponsePacket packet)
	{
		return packet.result;
	}
}
