/// <summary>
/// Sets a guild's application settings, with a nullable charactor_no and a nullable last_result.
/// The reply exposes its result code through api_result.
/// </summary>
[Packet(PacketType.GUILD_APPLICATION_SET_REQ, typeof(GuildApplicationSetRespons))]
public class GuildApplicationSetRequest : RequestPacket
{
	public int? charactor_no;
	public bool enable;
	public int guild_no;
	public bool? last_result;

	public GuildApplicationSetRequest()
	{
	}

	public GuildApplicationSetRequest(int? charactor_no, bool enable, int guild_no, bool? last_result)
	{
		this.charactor_no = charactor_no;
		this.enable = enable;
		this.guild_no = guild_no;
		this.last_result = last_result;
	}

	/// <summary>
	/// Sets only guild_no, leaving enable false and both charactor_no and last_result null.
	/// </summary>
	public GuildApplicationSetRequest(int guild_no)
	{
		this.guild_no = guild_no;
	}
}

[Packet(PacketType.GUILD_APPLICATION_SET_RES)]
public class GuildApplicationSetRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
