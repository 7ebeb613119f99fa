/// <summary>
/// Mail to several players made of receiver numbers, a title and a body. The alias properties read
/// and write these same three fields, so either set of names fills the request.
/// </summary>
[Packet(PacketType.FRIEND_MAIL_MULTI_POST_REQ, typeof(FriendMailMultiPostResponsePacket))]
public class FriendMailMultiPostRequestPacket : RequestPacket
{
	public int[] send_list;
	public string title;
	public string message;

	/// <summary>The receivers, title and body under the names the web-style caller sets.</summary>
	public int[] destPlayerNoS { get { return send_list; } set { send_list = value; } }
	public string subject { get { return title; } set { title = value; } }
	public string mail { get { return message; } set { message = value; } }

	/// <summary>
	/// Stores the array reference itself, so changes the caller makes to it afterward show in the
	/// request.
	/// </summary>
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

	/// <summary>
	/// ret is a read-only view of result, not a separate value.
	/// </summary>
	public ServerApiResult ret { get { return result; } }
}
