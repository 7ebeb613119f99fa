/// <summary>
/// Carries no fields and is built bare by GuildStylePacket.GuildStyleList. Its reply holds the
/// enabled-style and style-status arrays.
/// </summary>
[Packet(PacketType.GUILD_STYLE_LIST_REQ, typeof(GuildStyleListResponse))]
public class GuildStyleListRequest : RequestPacket
{
	public GuildStyleListRequest()
	{
	}
}

[Packet(PacketType.GUILD_STYLE_LIST_RES)]
public class GuildStyleListResponse : ResponsePacket
{
	public GuildStyleEnableInfo[] infoS;
	public GuildStyleStatusInfo[] status_infoS;
}
