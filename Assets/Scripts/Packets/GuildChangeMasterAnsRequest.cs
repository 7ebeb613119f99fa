/// <summary>
/// Answers a guild master change with an int value; the reply returns its result code from
/// ApiResult().
/// </summary>
[Packet(PacketType.GUILD_CHANGE_MASTER_ANS_REQ, typeof(GuildChangeMasterAnsResponse))]
public class GuildChangeMasterAnsRequest : RequestPacket
{
	/// <summary>
	/// No constructor sets inisAgree, so it stays false unless it is assigned directly.
	/// </summary>
	public bool inisAgree;
	public int value;

	public GuildChangeMasterAnsRequest(int value)
	{
		this.value = value;
	}

	public GuildChangeMasterAnsRequest()
	{
	}
}

[Packet(PacketType.GUILD_CHANGE_MASTER_ANS_RES)]
public class GuildChangeMasterAnsResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ApiResult()
	{
		return result;
	}
}
