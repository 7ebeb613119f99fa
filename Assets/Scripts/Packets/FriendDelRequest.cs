[Packet(PacketType.FRIEND_DEL_REQ, typeof(FriendDelRespons))]
public class FriendDelRequest : RequestPacket
{
	public int charactor_no;

	public FriendDelRequest()
	{
	}

	public FriendDelRequest(int charactor_no)
	{
		this.charactor_no = charactor_no;
	}
}

[Packet(PacketType.FRIEND_DEL_RES)]
public class FriendDelRespons : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(FriendDelRespons packet)
	{
		return packet.result;
	}
}
