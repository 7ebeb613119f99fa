/// <summary>
/// Request for team members, answered by OPvPTeamMemberInfoResponse; the one-argument constructor
/// sets only value1 and leaves value2 at 0.
/// </summary>
[Packet(PacketType.O_PV_P_TEAM_MEMBER_REQ, typeof(OPvPTeamMemberInfoResponse))]
public class OPvPTeamMemberRequest : RequestPacket
{
	public int value1;
	public int value2;

	public OPvPTeamMemberRequest()
	{
	}

	public OPvPTeamMemberRequest(int value1, int value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}

	public OPvPTeamMemberRequest(int value1)
	{
		this.value1 = value1;
	}
}
