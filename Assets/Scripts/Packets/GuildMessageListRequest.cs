/// <summary>
/// Pages through guild messages; the reply wraps the messages and a has_next value in info.
/// </summary>
[Packet(PacketType.GUILD_MESSAGE_LIST_REQ, typeof(GuildMessageListResponse))]
public class GuildMessageListRequest : RequestPacket
{
	public int limit_start;
	public int row_count;

	/// <summary>
	/// GuildPacket.GuildMessageList passes (offset, limit) here, so limit_start receives the
	/// offset.
	/// </summary>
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
	/// <summary>The messages as the server API tasks read them.</summary>
	public GuildMessageElement[] infoS { get { return GetInfo(); } }

	/// <summary>True when a further page of messages exists.</summary>
	public bool isNext { get { return info != null && info.has_next != 0; } }

	public class Info
	{
		/// <summary>
		/// Any nonzero value, for example 1, makes isNext true.
		/// </summary>
		public int has_next;
		public GuildMessageElement[] messages;
	}

	public Info info;

	public GuildMessageElement[] GetInfo()
	{
		// Returns a new empty array instead of null, so infoS never yields null.
		return info != null && info.messages != null ? info.messages : new GuildMessageElement[0];
	}
}
