/// <summary>
/// Removes a guild member. The two constructors fill separate sets of fields, and the reply exposes
/// api_result.
/// </summary>
[Packet(PacketType.GUILD_MEMBER_REMOVE_REQ, typeof(GuildMemberRemoveRespons))]
public class GuildMemberRemoveRequest : RequestPacket
{
	public int? guild_no;
	public int charactor_no;
	public string comment;
	public long guild_no0;
	public int character_no;

	public GuildMemberRemoveRequest()
	{
	}

	/// <summary>
	/// Sets the nullable guild_no, charactor_no and comment; guild_no0 and character_no stay 0.
	/// </summary>
	public GuildMemberRemoveRequest(int? guild_no, int charactor_no, string comment)
	{
		this.guild_no = guild_no;
		this.charactor_no = charactor_no;
		this.comment = comment;
	}

	/// <summary>
	/// Sets only guild_no0 and character_no; guild_no and comment stay null.
	/// </summary>
	public GuildMemberRemoveRequest(long guild_no0, int character_no)
	{
		this.guild_no0 = guild_no0;
		this.character_no = character_no;
	}
}

[Packet(PacketType.GUILD_MEMBER_REMOVE_RES)]
public class GuildMemberRemoveRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
