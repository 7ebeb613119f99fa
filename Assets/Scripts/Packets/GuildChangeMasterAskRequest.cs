/// <summary>
/// Asks for a guild master change with an int value, 0 from the parameterless constructor. The
/// reply returns its result code from ApiResult().
/// </summary>
[Packet(PacketType.GUILD_CHANGE_MASTER_ASK_REQ, typeof(GuildChangeMasterAskResponse))]
public class GuildChangeMasterAskRequest : RequestPacket
{
	public int value;

	public GuildChangeMasterAskRequest(int value)
	{
		this.value = value;
	}

	public GuildChangeMasterAskRequest()
	{
	}
}

[Packet(PacketType.GUILD_CHANGE_MASTER_ASK_RES)]
public class GuildChangeMasterAskResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ApiResult()
	{
		return result;
	}
}
