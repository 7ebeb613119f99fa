/// <summary>
/// Deletes sent guild mails through an id array, in the same shape as the friend-mail request. The
/// static helper wraps one id, so mailId 7 gives mailIds = { 7 }. Result exposes the reply's code.
/// </summary>
[Packet(PacketType.DELETE_SEND_GUILD_MAIL_REQ, typeof(DeleteSendGuildMailResponsePacket))]
public class DeleteSendGuildMailRequestPacket : RequestPacket
{
	/// <summary>Deletes one sent guild mail (server API task).</summary>
	public static DeleteSendGuildMailRequestPacket DeleteSendGuildMail(ServerApiCallTask task, int mailId)
	{
		return new DeleteSendGuildMailRequestPacket(new int[] { mailId });
	}

	public int[] mailIds;

	public DeleteSendGuildMailRequestPacket()
	{
	}

	public DeleteSendGuildMailRequestPacket(int[] mailIds)
	{
		this.mailIds = mailIds;
	}
}

[Packet(PacketType.DELETE_SEND_GUILD_MAIL_RES)]
public class DeleteSendGuildMailResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
