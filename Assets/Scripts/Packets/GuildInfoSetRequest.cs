/// <summary>
/// Changes guild info. Each constructor fills one group of fields and leaves the rest at null or 0,
/// and the reply exposes api_result.
/// </summary>
[Packet(PacketType.GUILD_INFO_SET_REQ, typeof(GuildInfoSetRespons))]
public class GuildInfoSetRequest : RequestPacket
{
	public int? arg0;
	public int? leader_no;
	public int? arg2;
	public string message;
	public long guild_no;
	public string name;
	public string comment;
	public byte icon_id;

	public GuildInfoSetRequest()
	{
	}

	public GuildInfoSetRequest(int? arg0, int? leader_no, int? arg2, string message)
	{
		this.arg0 = arg0;
		this.leader_no = leader_no;
		this.arg2 = arg2;
		this.message = message;
	}

	/// <summary>
	/// Sets guild_no, name and comment; icon_id stays 0.
	/// </summary>
	public GuildInfoSetRequest(long guild_no, string name, string comment)
	{
		this.guild_no = guild_no;
		this.name = name;
		this.comment = comment;
	}

	/// <summary>
	/// Sets guild_no and icon_id; name and comment stay null.
	/// </summary>
	public GuildInfoSetRequest(long guild_no, byte icon_id)
	{
		this.guild_no = guild_no;
		this.icon_id = icon_id;
	}
}

[Packet(PacketType.GUILD_INFO_SET_RES)]
public class GuildInfoSetRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
