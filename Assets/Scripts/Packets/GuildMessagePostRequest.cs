/// <summary>
/// Posts guild message text. GuildPacket.GuildMessagePost builds the text as the type number, a
/// space, and the data, so type 2 with data 15 gives "2 15".
/// </summary>
[Packet(PacketType.GUILD_MESSAGE_POST_REQ, typeof(GuildMessagePostResponse))]
public class GuildMessagePostRequest : RequestPacket
{
	public string text;

	public GuildMessagePostRequest()
	{
	}

	public GuildMessagePostRequest(string text)
	{
		this.text = text;
	}
}

[Packet(PacketType.GUILD_MESSAGE_POST_RES)]
public class GuildMessagePostResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetApiResultInfo()
	{
		return result;
	}
}
