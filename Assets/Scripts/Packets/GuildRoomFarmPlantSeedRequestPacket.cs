/// <summary>
/// Plants a seed item, named by id and unique id, into a farm plot whose kinds are typed enums.
/// With only a parameterless constructor, every field must be assigned by the caller.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FARM_PLANT_SEED_REQ, typeof(GuildRoomFarmPlantSeedResponsePacket))]
public class GuildRoomFarmPlantSeedRequestPacket : RequestPacket
{
	public StandGwFacilityKind facility_type;
	public StandGwFacilityFarmKind farm_kind;
	public int farm_index;
	public int item_id;
	public long item_unique_id;

	public GuildRoomFarmPlantSeedRequestPacket()
	{
	}
}

/// <summary>
/// Also the declared reply of GuildRoomFarmPlantSeedPacket.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FARM_PLANT_SEED_RES)]
public class GuildRoomFarmPlantSeedResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomFarmPlantSeedResponsePacket packet)
	{
		return packet.result;
	}
}
