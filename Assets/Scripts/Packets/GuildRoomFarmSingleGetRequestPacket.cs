/// <summary>
/// Fetches the state of one farm plot. The reply nests InfoData for seed id, time left, harvest
/// flag and bonus, next to exp and level.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FARM_SINGLE_GET_REQ, typeof(GuildRoomFarmSingleGetResponsePacket))]
public class GuildRoomFarmSingleGetRequestPacket : RequestPacket
{
	public StandGwFacilityKind facility_type;
	public StandGwFacilityFarmKind farm_kind;
	public int farm_index;
	public int arg0;
	public int arg1;
	public int arg2;

	/// <summary>
	/// Sets arg0 to arg2 only, leaving the typed fields at their defaults.
	/// </summary>
	public GuildRoomFarmSingleGetRequestPacket(int arg0, int arg1, int arg2)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
	}

	public GuildRoomFarmSingleGetRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_FARM_SINGLE_GET_RES)]
public class GuildRoomFarmSingleGetResponsePacket : ResponsePacket
{
	public class InfoData
	{
		public int seed_item_id;
		public int time_left;
		public bool harvest_flg;
		public int bonus_value;
	}

	/// <summary>
	/// The reply has no implicit conversion, so callers read result directly.
	/// </summary>
	public ServerApiResult result;
	public InfoData info;
	public int exp;
	public int level;
}
