/// <summary>
/// Deletes sent friend mails, given by id. The field is an array, while the static helper builds a
/// request holding a single id for the server API tasks. Single and batch deletes therefore share
/// one packet.
/// </summary>
[Packet(PacketType.DELETE_SEND_FRIEND_MAIL_REQ, typeof(DeleteSendFriendMailResponsePacket))]
public class DeleteSendFriendMailRequestPacket : RequestPacket
{
	/// <summary>Deletes one sent friend mail (server API task).</summary>
	public static DeleteSendFriendMailRequestPacket DeleteSendFriendMail(ServerApiCallTask task, int mailId)
	{
		// Example: mailId 42 gives mailIds = { 42 }.
		return new DeleteSendFriendMailRequestPacket(new int[] { mailId });
	}

	public int[] mailIds;

	public DeleteSendFriendMailRequestPacket()
	{
	}

	public DeleteSendFriendMailRequestPacket(int[] mailIds)
	{
		this.mailIds = mailIds;
	}
}

[Packet(PacketType.DELETE_SEND_FRIEND_MAIL_RES)]
public class DeleteSendFriendMailResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
