/// <summary>
/// Lists the applications to a guild; guild_no is nullable and stays null from the parameterless
/// constructor.
/// </summary>
[Packet(PacketType.GUILD_APPLICATION_LIST_REQ, typeof(GuildApplicationListRespons))]
public class GuildApplicationListRequest : RequestPacket
{
	public long? guild_no;

	public GuildApplicationListRequest()
	{
	}

	public GuildApplicationListRequest(long? guild_no)
	{
		this.guild_no = guild_no;
	}
}

[Packet(PacketType.GUILD_APPLICATION_LIST_RES)]
public class GuildApplicationListRespons : ResponsePacket
{
	public class GuildApplicationInfo
	{
		public string name;
		public bool master_trust;
		public int lv;
		public int charactor_no;
		public long job_no;
	}

	/// <summary>
	/// applications and infoS hold the same record type, GuildApplicationInfo; each stays null
	/// until the reply fills it.
	/// </summary>
	public GuildApplicationListRespons.GuildApplicationInfo[] applications;
	public GuildApplicationListRespons.GuildApplicationInfo[] infoS;
}
