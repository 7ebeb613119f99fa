/// <summary>
/// Invites charactor_no to the party with an optional message; the reply carries a status, two
/// flags, a character number and a ServerApiResult it converts to implicitly.
/// </summary>
[Packet(PacketType.PARTY_INVITE_ASK_REQ, typeof(PartyInviteAskRespons))]
public class PartyInviteAskRequest : RequestPacket
{
	public int charactor_no;
	public string message;

	public PartyInviteAskRequest()
	{
	}

	public PartyInviteAskRequest(int charactor_no, string message)
	{
		this.charactor_no = charactor_no;
		this.message = message;
	}

	/// <summary>
	/// Leaves message null.
	/// </summary>
	public PartyInviteAskRequest(int charactor_no)
	{
		this.charactor_no = charactor_no;
	}
}

[Packet(PacketType.PARTY_INVITE_ASK_RES)]
public class PartyInviteAskRespons : ResponsePacket
{
	public int status;
	public ServerApiResult result;
	public bool requestConfirmed;
	public bool userResult;
	public int charactor_no;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(PartyInviteAskRespons packet)
	{
		// As in PartyInviteAnswerRespons, converting a null reply throws a NullReferenceException.
		return packet.result;
	}
}
