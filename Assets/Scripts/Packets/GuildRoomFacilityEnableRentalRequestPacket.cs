/// <summary>
/// Asks for two int arrays, house_array and guild_array. The only request field, is_testserver,
/// stays false unless it is assigned after construction.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FACILITY_ENABLE_RENTAL_REQ, typeof(GuildRoomFacilityEnableRentalResponsePacket))]
public class GuildRoomFacilityEnableRentalRequestPacket : RequestPacket
{
	public bool is_testserver;

	public GuildRoomFacilityEnableRentalRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_FACILITY_ENABLE_RENTAL_RES)]
public class GuildRoomFacilityEnableRentalResponsePacket : ResponsePacket
{
	public int[] house_array;
	public int[] guild_array;
}
