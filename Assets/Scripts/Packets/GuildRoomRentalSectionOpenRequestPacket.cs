/// <summary>
/// Asks to open a rental section by number. The reply's result converts implicitly to
/// ServerApiResult.
/// </summary>
[Packet(PacketType.GUILD_ROOM_RENTAL_SECTION_OPEN_REQ, typeof(GuildRoomRentalSectionOpenResponsePacket))]
public class GuildRoomRentalSectionOpenRequestPacket : RequestPacket
{
	public int section_no;
	public int arg0;

	/// <summary>
	/// Sets arg0 only, so section_no stays 0.
	/// </summary>
	public GuildRoomRentalSectionOpenRequestPacket(int arg0)
	{
		this.arg0 = arg0;
	}

	public GuildRoomRentalSectionOpenRequestPacket()
	{
	}
}

[Packet(PacketType.GUILD_ROOM_RENTAL_SECTION_OPEN_RES)]
public class GuildRoomRentalSectionOpenResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(GuildRoomRentalSectionOpenResponsePacket packet)
	{
		return packet.result;
	}
}
