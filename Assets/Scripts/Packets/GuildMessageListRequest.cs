[Packet(PacketType.GUILD_MESSAGE_LIST_REQ, typeof(GuildMessageListResponse))]
public class GuildMessageListRequest : RequestPacket
{
	public int limit_start;
	public int row_count;

	public GuildMessageListRequest(int limit_start, int row_count)
	{
		this.limit_start = limit_start;
		this.row_count = row_count;
	}

	public GuildMessageListRequest()
	{
	}
}

[Packet(PacketType.GUILD_MESSAGE_LIST_RES)]
public class GuildMessageListResponse : ResponsePacket
{
	public class Info
	{
		public int has_next;
		public GuildMessageElement[] messages;
	}

	public Info info;

	public GuildMessageElement[] GetInfo()
	{
		return info != null && info.messages != null ? info.messages : new GuildMessageElement[0];
	}
}
