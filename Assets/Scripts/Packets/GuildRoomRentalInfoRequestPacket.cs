/// <summary>
/// Carries no fields. Its reply lists rentals as nested InfoData entries (type, exp, index, time
/// left), plus an openable count and section ids.
/// </summary>
[Packet(PacketType.GUILD_ROOM_RENTAL_INFO_REQ, typeof(GuildRoomRentalInfoResponsePacket))]
public class GuildRoomRentalInfoRequestPacket : RequestPacket
{
	public GuildRoomRentalInfoRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_RENTAL_INFO_RES)]
public class GuildRoomRentalInfoResponsePacket : ResponsePacket
{
	public class InfoData
	{
		public int facility_type;
		public int exp;
		public int index;
		public int left_time;
	}

	public InfoData[] info;
	public int enable_open_count;
	public int[] enable_open_section_id;
}
