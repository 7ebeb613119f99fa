/// <summary>
/// Answers a party invite with accept and optionally charactor_no; the reply can stand in for its
/// ServerApiResult through an implicit conversion.
/// </summary>
[Packet(PacketType.PARTY_INVITE_ANSWER_REQ, typeof(PartyInviteAnswerRespons))]
public class PartyInviteAnswerRequest : RequestPacket
{
	public int charactor_no;
	public bool accept;

	public PartyInviteAnswerRequest()
	{
	}

	public PartyInviteAnswerRequest(int charactor_no, bool accept)
	{
		this.charactor_no = charactor_no;
		this.accept = accept;
	}

	/// <summary>
	/// Leaves charactor_no at 0.
	/// </summary>
	public PartyInviteAnswerRequest(bool accept)
	{
		this.accept = accept;
	}
}

[Packet(PacketType.PARTY_INVITE_ANSWER_RES)]
public class PartyInviteAnswerRespons : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(PartyInviteAnswerRespons packet)
	{
		// Reads result directly, so converting a null reply throws a NullReferenceException.
		return packet.result;
	}
}
