/// <summary>
/// Pairs a facility entry request with its reply. The request holds a facility index and one flag.
/// The reply returns a result, a timestamp, the decoration list and section info.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FACILITY_ENTRY_REQ, typeof(GuildRoomFacilityEntryResponsePacket))]
public class GuildRoomFacilityEntryRequestPacket : RequestPacket
{
	public int facility_index;
	public bool arg1;

	public GuildRoomFacilityEntryRequestPacket()
	{
	}

	public GuildRoomFacilityEntryRequestPacket(int facility_index, bool arg1)
	{
		this.facility_index = facility_index;
		this.arg1 = arg1;
	}

	/// <summary>
	/// Static shorthand that passes both arguments straight to the two-argument constructor.
	/// </summary>
	public static GuildRoomFacilityEntryRequestPacket Create(int facility_index, bool arg1)
	{
		return new GuildRoomFacilityEntryRequestPacket(facility_index, arg1);
	}
}

[Packet(PacketType.GUILD_ROOM_FACILITY_ENTRY_RES)]
public class GuildRoomFacilityEntryResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public long TimeStamp;
	public GuildRoomFacilityInfo[] DecorationList;
	public GuildRoomSectionInfo Section;

	public ServerApiResult Result { get { return result; } }
}
