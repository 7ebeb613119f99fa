/// <summary>
/// Fetches guild info. The request selects the guild and what to include, and the reply carries a
/// GuildInfo and an optional member array.
/// </summary>
[Packet(PacketType.GUILD_INFO_GET_REQ, typeof(GuildInfoGetRespons))]
public class GuildInfoGetRequest : RequestPacket
{
	public int guild_no;
	public bool include_member;
	public bool request_login;
	public bool request_ability;
	public long guild_no0;

	public GuildInfoGetRequest()
	{
	}

	public GuildInfoGetRequest(int guild_no, bool include_member, bool request_login, bool request_ability)
	{
		this.guild_no = guild_no;
		this.include_member = include_member;
		this.request_login = request_login;
		this.request_ability = request_ability;
	}

	/// <summary>
	/// Sets only the long guild_no0; guild_no stays 0 and the three flags stay false.
	/// </summary>
	public GuildInfoGetRequest(long guild_no0)
	{
		this.guild_no0 = guild_no0;
	}
}

[Packet(PacketType.GUILD_INFO_GET_RES)]
public class GuildInfoGetRespons : ResponsePacket
{
	public class MemberInfoSSData
	{
		public bool available;
		public GuildMemberInfo[] value;
	}

	public GuildInfo info;
	/// <summary>
	/// memberInfoSS may stay null; member_infoS then returns null rather than throwing.
	/// </summary>
	public MemberInfoSSData memberInfoSS;

	/// <summary>The members (memberInfoSS.value), under the name other callers read.</summary>
	public GuildMemberInfo[] member_infoS { get { return memberInfoSS != null ? memberInfoSS.value : null; } }
}
