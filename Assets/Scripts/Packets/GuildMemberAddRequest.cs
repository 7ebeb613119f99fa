/// <summary>
/// Adds a character to a guild. guild_no is nullable, and the reply exposes its result code through
/// api_result.
/// </summary>
[Packet(PacketType.GUILD_MEMBER_ADD_REQ, typeof(GuildMemberAddRespons))]
public class GuildMemberAddRequest : RequestPacket
{
	public long? guild_no;
	public int charactor_no;

	/// <summary>
	/// Leaves guild_no null and charactor_no at 0.
	/// </summary>
	public GuildMemberAddRequest()
	{
	}

	public GuildMemberAddRequest(long? guild_no, int charactor_no)
	{
		this.guild_no = guild_no;
		this.charactor_no = charactor_no;
	}
}

[Packet(PacketType.GUILD_MEMBER_ADD_RES)]
public class GuildMemberAddRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
