/// <summary>
/// Sends a team number, and the reply SportGetTeamMemberListResponse carries a TeamNo field of its
/// own.
/// </summary>
[Packet(PacketType.SPORT_GET_TEAM_MEMBER_LIST_REQ, typeof(SportGetTeamMemberListResponse))]
public class SportGetTeamMemberListRequest : RequestPacket
{
	public int TeamNo;

	/// <summary>
	/// Leaves TeamNo at 0 until it is set.
	/// </summary>
	public SportGetTeamMemberListRequest()
	{
	}

	public SportGetTeamMemberListRequest(int TeamNo)
	{
		this.TeamNo = TeamNo;
	}
}

[Packet(PacketType.SPORT_GET_TEAM_MEMBER_LIST_RES)]
public class SportGetTeamMemberListResponse : ResponsePacket
{
	public int TeamNo;
}
