[Packet(PacketType.CHARA_DEL_REQ, typeof(CharaDelResponse))]
public class CharaDelRequest : RequestPacket
{
	public int playerNo;

	public CharaDelRequest()
	{
	}

	public CharaDelRequest(int playerNo)
	{
		this.playerNo = playerNo;
	}
}

/// <summary>
/// The delete's one reply: its own result, and as a PacketResult the code the callers that wait
/// for a PacketResult compare.
/// </summary>
[Packet(PacketType.CHARA_DEL_RES)]
public class CharaDelResponse : PacketResult
{
	public PacketResult result;
}
