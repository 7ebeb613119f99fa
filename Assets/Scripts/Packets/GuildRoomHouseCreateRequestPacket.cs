/// <summary>
/// Sends a house creation request for a slot and category. It has fields for guild point use, key
/// item use and whether the key comes from the bag. The reply's result converts implicitly to
/// ServerApiResult.
/// </summary>
[Packet(PacketType.GUILD_ROOM_HOUSE_CREATE_REQ, typeof(GuildRoomHouseCreateResponsePacket))]
public class GuildRoomHouseCreateRequestPacket : RequestPacket
{
	public int slot_index;
	public int category;
	public int use_guild_point;
	public int use_key_item;
	public bool use_key_from_bag;
	public int arg0;
	public int arg1;
	public int arg2;
	public int arg3;
	public bool arg4;

	/// <summary>
	/// Sets only arg0 to arg4. slot_index, category and the use fields stay at their defaults.
	/// </summary>
	public GuildRoomHouseCreateRequestPacket(int arg0, int arg1, int arg2, int arg3, bool arg4)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
		this.arg3 = arg3;
		this.arg4 = arg4;
	}

	public GuildRoomHouseCreateRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_HOUSE_CREATE_RES)]
public class GuildRoomHouseCreateResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomHouseCreateResponsePacket packet)
	{
		return packet.result;
	}
}
