/// <summary>
/// Guild mail request carrying a title and a body; its attribute names no reply type.
/// </summary>
[Packet(PacketType.GUILD_ALL_MAIL_REQ)]
public class GuildAllMailRequestPacket : RequestPacket
{
	public string title;
	public string body;

	public GuildAllMailRequestPacket()
	{
	}

	public GuildAllMailRequestPacket(string title, string body)
	{
		this.title = title;
		this.body = body;
	}
}
