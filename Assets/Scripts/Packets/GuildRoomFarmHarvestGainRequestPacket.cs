/// <summary>
/// Sends a harvest-gain request for one farm plot. It carries a harvest index, is_gain and is_bag
/// flags and a count. The reply returns a result plus gift details.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FARM_HARVEST_GAIN_REQ, typeof(GuildRoomFarmHarvestGainResponsePacket))]
public class GuildRoomFarmHarvestGainRequestPacket : RequestPacket
{
	public StandGwFacilityKind facility_type;
	public StandGwFacilityFarmKind farm_kind;
	public int farm_index;
	public int harvest_index;
	public bool is_gain;
	public bool is_bag;
	public int gain_count;
	public int arg0;
	public int arg1;
	public int arg2;
	public int arg3;
	public bool arg4;
	public bool arg5;
	public int arg6;

	/// <summary>
	/// Stores the seven values only in arg0 to arg6, in parameter order. The named fields keep
	/// their defaults.
	/// </summary>
	public GuildRoomFarmHarvestGainRequestPacket(int arg0, int arg1, int arg2, int arg3, bool arg4, bool arg5, int arg6)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
		this.arg3 = arg3;
		this.arg4 = arg4;
		this.arg5 = arg5;
		this.arg6 = arg6;
	}

	public GuildRoomFarmHarvestGainRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_FARM_HARVEST_GAIN_RES)]
public class GuildRoomFarmHarvestGainResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// The implicit conversion yields only result, so callers that need gift or harvest_gift must
	/// keep the packet itself.
	/// </summary>
	public bool gift;
	public int harvest_gift;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomFarmHarvestGainResponsePacket packet)
	{
		return packet.result;
	}
}
