/// <summary>
/// The plant-seed request as the short request builders in CommonApi.16 make it (all arguments as
/// ints); the same body as GuildRoomFarmPlantSeedRequestPacket.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FARM_PLANT_SEED_PACKET_REQ, typeof(GuildRoomFarmPlantSeedResponsePacket))]
public class GuildRoomFarmPlantSeedPacket : RequestPacket
{
	public int facility_type;
	public int farm_kind;
	public int farm_index;
	public int item_id;
	public long item_unique_id;

	public GuildRoomFarmPlantSeedPacket()
	{
	}

	public GuildRoomFarmPlantSeedPacket(int facility_type, int farm_kind, int farm_index, int item_id, long item_unique_id)
	{
		this.facility_type = facility_type;
		this.farm_kind = farm_kind;
		this.farm_index = farm_index;
		this.item_id = item_id;
		this.item_unique_id = item_unique_id;
	}
}
