/// <summary>
/// Request carrying a single int value; the reply has two OfficialPvpTeamdata arrays, friend_teams
/// and infoS, and no result code.
/// </summary>
[Packet(PacketType.O_PV_P_FRIEND_TEAM_INFO_REQ, typeof(OPvPFriendTeamInfoResponse))]
public class OPvPFriendTeamInfoRequest : RequestPacket
{
	public int value;

	public OPvPFriendTeamInfoRequest()
	{
	}

	public OPvPFriendTeamInfoRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.O_PV_P_FRIEND_TEAM_INFO_RES)]
public class OPvPFriendTeamInfoResponse : ResponsePacket
{
	public OfficialPvpTeamdata[] friend_teams;
	public OfficialPvpTeamdata[] infoS;
}
