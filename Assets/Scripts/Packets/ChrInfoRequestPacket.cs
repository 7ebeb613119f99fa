/// <summary>
/// Asks for the character in one seat: the request carries only a SeatNo, and the reply class named
/// in its Packet attribute returns that character's name, guild, team, level, profession, HP rate
/// and movement values. Some fields are nullable, so null can mark a missing value.
/// </summary>
[Packet(PacketType.CHR_INFO_REQ, typeof(ChrInfoResponsePacket))]
public class ChrInfoRequestPacket : RequestPacket
{
	public SeatNo inSeatNumber;

	public ChrInfoRequestPacket()
	{
	}

	public ChrInfoRequestPacket(SeatNo inSeatNumber)
	{
		this.inSeatNumber = inSeatNumber;
	}
}

[Packet(PacketType.PACKET_TYPE_CHRINFO)]
public class ChrInfoResponsePacket : ResponsePacket
{
	public int inPlayerNo;
	public string inCharaName;
	public int? guild_no;
	public int alli_no;
	public string guild_name;
	public GameConstants.TeamType? teamType;
	public int eventstaff_type;
	public int actionNo;
	public float base_chargeSpeed;
	public SeatNo inSeatNumber;
	public int? level;
	public int inProfession;
	public int? hp_rate_100;
	public int reincarnationCount;
	public float move_speed_rate;
	public int WvWPlayerData;
	public int autorun_status;
}
