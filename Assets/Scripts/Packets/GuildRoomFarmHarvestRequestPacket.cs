/// <summary>
/// Sends a harvest request for one farm plot. The reply returns a result, per-harvest info and a
/// new bonus value, and it has no implicit ServerApiResult conversion.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FARM_HARVEST_REQ, typeof(GuildRoomFarmHarvestResponsePacket))]
public class GuildRoomFarmHarvestRequestPacket : RequestPacket
{
	public StandGwFacilityKind facility_type;
	public StandGwFacilityFarmKind farm_kind;
	public int farm_index;
	public int arg0;
	public int arg1;
	public int arg2;

	/// <summary>
	/// Fills arg0 to arg2 only.
	/// </summary>
	public GuildRoomFarmHarvestRequestPacket(int arg0, int arg1, int arg2)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
	}

	public GuildRoomFarmHarvestRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_FARM_HARVEST_RES)]
public class GuildRoomFarmHarvestResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public GuildRoomHarvestInfo[] harvest_info;
	public int new_bonus_value;
}
