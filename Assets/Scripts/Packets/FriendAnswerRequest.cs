[Packet(PacketType.FRIEND_ANSWER_REQ, typeof(FriendAnswerRespons))]
public class FriendAnswerRequest : RequestPacket
{
	public bool accept;
	public int charactor_no;

	public FriendAnswerRequest()
	{
	}

	public FriendAnswerRequest(bool accept)
	{
		this.accept = accept;
	}
}

[Packet(PacketType.FRIEND_ANSWER_RES)]
public class FriendAnswerRespons : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(FriendAnswerRespons packet)
	{
		return packet.result;
	}
}
