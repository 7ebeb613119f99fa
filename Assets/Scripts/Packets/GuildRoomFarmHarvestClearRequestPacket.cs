/// <summary>
/// Sends a harvest-clear request for one farm plot, named by facility kind, farm kind and index.
/// The reply's result converts implicitly to ServerApiResult.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FARM_HARVEST_CLEAR_REQ, typeof(GuildRoomFarmHarvestClearResponsePacket))]
public class GuildRoomFarmHarvestClearRequestPacket : RequestPacket
{
	public StandGwFacilityKind facility_type;
	public StandGwFacilityFarmKind farm_kind;
	public int farm_index;
	public int arg0;
	public int arg1;
	public int arg2;

	/// <summary>
	/// Sets only arg0 to arg2. The typed facility_type, farm_kind and farm_index fields stay at
	/// their defaults.
	/// </summary>
	public GuildRoomFarmHarvestClearRequestPacket(int arg0, int arg1, int arg2)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
	}

	public GuildRoomFarmHarvestClearRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_FARM_HARVEST_CLEAR_RES)]
public class GuildRoomFarmHarvestClearResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomFarmHarvestClearResponsePacket packet)
	{
		return packet.result;
	}
}
