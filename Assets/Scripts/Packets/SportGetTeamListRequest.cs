/// <summary>
/// Sends a sport number, and the reply SportGetTeamListResponse carries a SportNo field of its own.
/// </summary>
[Packet(PacketType.SPORT_GET_TEAM_LIST_REQ, typeof(SportGetTeamListResponse))]
public class SportGetTeamListRequest : RequestPacket
{
	public int SportNo;

	/// <summary>
	/// Leaves SportNo at 0 until it is set.
	/// </summary>
	public SportGetTeamListRequest()
	{
	}

	public SportGetTeamListRequest(int SportNo)
	{
		this.SportNo = SportNo;
	}
}

[Packet(PacketType.SPORT_GET_TEAM_LIST_RES)]
public class SportGetTeamListResponse : ResponsePacket
{
	public int SportNo;
}
