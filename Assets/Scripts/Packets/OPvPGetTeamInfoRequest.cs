/// <summary>
/// Request carrying value1 and value2, answered by OffisialPvPGetTeaminfoResponse, which holds one
/// OfficialPvpTeamdata.
/// </summary>
[Packet(PacketType.O_PV_P_GET_TEAM_INFO_REQ, typeof(OffisialPvPGetTeaminfoResponse))]
public class OPvPGetTeamInfoRequest : RequestPacket
{
	public int value1;
	public int value2;

	public OPvPGetTeamInfoRequest()
	{
	}

	public OPvPGetTeamInfoRequest(int value1, int value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}
}
