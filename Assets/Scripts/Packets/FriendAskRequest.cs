/// <summary>
/// Friend request to charactor_no with an optional message. The reply converts implicitly to its
/// ServerApiResult, so callers can use it directly as a code.
/// </summary>
[Packet(PacketType.FRIEND_ASK_REQ, typeof(FriendAskRespons))]
public class FriendAskRequest : RequestPacket
{
	public int charactor_no;
	public string message;

	public FriendAskRequest()
	{
	}

	public FriendAskRequest(int charactor_no)
	{
		this.charactor_no = charactor_no;
	}
}

[Packet(PacketType.FRIEND_ASK_RES)]
public class FriendAskRespons : ResponsePacket
{
	public int status;
	public ServerApiResult result;
	public bool requestConfirmed;
	public bool userResult;
	public int charactor_no;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(FriendAskRespons packet)
	{
		// A null reply throws a NullReferenceException here, because the field is read without a
		// check.
		return packet.result;
	}
}
