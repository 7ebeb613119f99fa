/// <summary>
/// Refuses a guild application; the reply exposes its result code through api_result.
/// </summary>
[Packet(PacketType.GUILD_APPLICATION_REFUSE_REQ, typeof(GuildApplicationRefuseRespons))]
public class GuildApplicationRefuseRequest : RequestPacket
{
	public long guild_no;
	public int character_no;
	public string comment;
	public int? guild_no0;
	public int charactor_no;

	public GuildApplicationRefuseRequest()
	{
	}

	/// <summary>
	/// Sets guild_no, character_no and comment; guild_no0 stays null and charactor_no stays 0.
	/// </summary>
	public GuildApplicationRefuseRequest(long guild_no, int character_no, string comment)
	{
		this.guild_no = guild_no;
		this.character_no = character_no;
		this.comment = comment;
	}

	/// <summary>
	/// Sets only guild_no0 and charactor_no; guild_no and character_no stay 0 and comment stays
	/// null.
	/// </summary>
	public GuildApplicationRefuseRequest(int? guild_no0, int charactor_no)
	{
		this.guild_no0 = guild_no0;
		this.charactor_no = charactor_no;
	}
}

[Packet(PacketType.GUILD_APPLICATION_REFUSE_RES)]
public class GuildApplicationRefuseRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
