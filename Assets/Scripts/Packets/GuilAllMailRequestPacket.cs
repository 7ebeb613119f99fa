/// <summary>
/// Sends a guild mail with a title and a message; the reply exposes its result code through ret.
/// </summary>
[Packet(PacketType.GUIL_ALL_MAIL_REQ, typeof(GuilAllMailResponsePacket))]
public class GuilAllMailRequestPacket : RequestPacket
{
	/// <summary>
	/// Neither constructor sets mail, so it stays null unless it is assigned directly.
	/// </summary>
	public string mail;
	public string title;
	public string message;

	public GuilAllMailRequestPacket(string title, string message)
	{
		this.title = title;
		this.message = message;
	}

	public GuilAllMailRequestPacket()
	{
	}
}

[Packet(PacketType.GUIL_ALL_MAIL_RES)]
public class GuilAllMailResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ret { get { return result; } }
}
