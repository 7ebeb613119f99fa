/// <summary>
/// Applies a time item, given by unique id, to one farm plot. The reply's result converts
/// implicitly to ServerApiResult.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FARM_TIME_ITEM_REQ, typeof(GuildRoomFarmTimeItemResponsePacket))]
public class GuildRoomFarmTimeItemRequestPacket : RequestPacket
{
	public StandGwFacilityKind facility_type;
	public StandGwFacilityFarmKind farm_kind;
	public int farm_index;
	public long item_unique_id;
	public int arg0;
	public int arg1;
	public int arg2;
	public long arg3;

	/// <summary>
	/// arg3 is a long, the same width as item_unique_id. Only arg0 to arg3 are set here.
	/// </summary>
	public GuildRoomFarmTimeItemRequestPacket(int arg0, int arg1, int arg2, long arg3)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
		this.arg3 = arg3;
	}

	public GuildRoomFarmTimeItemRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_FARM_TIME_ITEM_RES)]
public class GuildRoomFarmTimeItemResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomFarmTimeItemResponsePacket packet)
	{
		return packet.result;
	}
}
