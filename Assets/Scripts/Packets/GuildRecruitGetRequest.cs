/// <summary>
/// Reads a guild's recruit settings by a nullable guild_no. The reply holds amount as a byte, the
/// level bounds as shorts, a message, and the ints open and policy.
/// </summary>
[Packet(PacketType.GUILD_RECRUIT_GET_REQ, typeof(GuildRecruitGetRespons))]
public class GuildRecruitGetRequest : RequestPacket
{
	public int? guild_no;

	public GuildRecruitGetRequest(int? guild_no)
	{
		this.guild_no = guild_no;
	}

	public GuildRecruitGetRequest()
	{
	}
}

[Packet(PacketType.GUILD_RECRUIT_GET_RES)]
public class GuildRecruitGetRespons : ResponsePacket
{
	public byte amount;
	public short satisfaction_lv_min;
	public short satisfaction_lv_max;
	public string message;
	public int open;
	public int policy;
	public short lv_min;
	public short lv_max;
}
