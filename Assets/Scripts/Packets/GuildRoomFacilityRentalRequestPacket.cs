/// <summary>
/// Sends a facility rental request. The reply carries only a result code, which callers can use
/// directly as a ServerApiResult through the implicit conversion.
/// </summary>
[Packet(PacketType.GUILD_ROOM_FACILITY_RENTAL_REQ, typeof(GuildRoomFacilityRentalResponsePacket))]
public class GuildRoomFacilityRentalRequestPacket : RequestPacket
{
	public int facility_index;
	public StandGwFacilityKind facility_type;
	public int rental_date;
	public bool is_new_rental;
	public int arg0;
	public int arg1;
	public int arg2;
	public bool arg3;

	/// <summary>
	/// Fills only arg0 to arg3. facility_index, facility_type, rental_date and is_new_rental keep
	/// their defaults unless assigned afterwards.
	/// </summary>
	public GuildRoomFacilityRentalRequestPacket(int arg0, int arg1, int arg2, bool arg3)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
		this.arg3 = arg3;
	}

	public GuildRoomFacilityRentalRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_FACILITY_RENTAL_RES)]
public class GuildRoomFacilityRentalResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomFacilityRentalResponsePacket packet)
	{
		return packet.result;
	}
}
