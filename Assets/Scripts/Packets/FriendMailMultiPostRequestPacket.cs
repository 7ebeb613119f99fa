[Packet(PacketType.FRIEND_MAIL_MULTI_POST_REQ, typeof(FriendMailMultiPostResponsePacket))]
public class FriendMailMultiPostRequestPacket : RequestPacket
{
	public int[] destPlayerNoS;
	public string subject;
	public string mail;
	public int[] send_list;
	public string title;
	public string message;

	public FriendMailMultiPostRequestPacket(int[] send_list, string title, string message)
	{
		this.send_list = send_list;
		this.title = title;
		this.message = message;
	}

	public FriendMailMultiPostRequestPacket()
	{
	}
}

[Packet(PacketType.FRIEND_MAIL_MULTI_POST_RES)]
public class FriendMailMultiPostResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ret { get { return result; } }
}
