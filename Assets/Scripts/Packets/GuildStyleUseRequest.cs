/// <summary>
/// GuildStylePacket.GuildStyleUse builds this two-int request with the empty constructor, which
/// leaves both values 0. The reply holds only a result.
/// </summary>
[Packet(PacketType.GUILD_STYLE_USE_REQ, typeof(GuildStyleUseResponse))]
public class GuildStyleUseRequest : RequestPacket
{
	public int value1;
	public int value2;

	public GuildStyleUseRequest()
	{
	}

	public GuildStyleUseRequest(int value1, int value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}
}

[Packet(PacketType.GUILD_STYLE_USE_RES)]
public class GuildStyleUseResponse : ResponsePacket
{
	public ServerApiResult result;
}
