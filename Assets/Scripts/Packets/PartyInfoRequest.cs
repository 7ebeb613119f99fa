/// <summary>
/// Asks for party info with arg0 and a request_login flag; the reply carries member and leader data
/// under two sets of names, a party comment, the party type and id.
/// </summary>
[Packet(PacketType.PARTY_INFO_REQ, typeof(PartyInfoResponse))]
public class PartyInfoRequest : RequestPacket
{
	public enum CATEGORY
	{
		Character,
	}

	public int arg0;
	public bool request_login;

	public PartyInfoRequest(int arg0, bool request_login)
	{
		this.arg0 = arg0;
		this.request_login = request_login;
	}

	public PartyInfoRequest()
	{
	}
}

[Packet(PacketType.PARTY_INFO_RES)]
public class PartyInfoResponse : ResponsePacket
{
	public class PartyCommentData
	{
		public bool IsItFreeMemberRecruitment;
		public long PartyNo;
	}

	public PartyMemberInfo[] memberList;
	public PartyMemberInfo leader;
	public PartyCommentData partyComment;
	/// <summary>
	/// A separate field from memberList, as leaderInfo is from leader; nothing here copies one into
	/// the other.
	/// </summary>
	public PartyMemberInfo[] memberInfoS;
	public PartyMemberInfo leaderInfo;
	public int party_type;
	public long party_id;
}
