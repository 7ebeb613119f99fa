/// <summary>
/// Reply with a ServerApiResult, a team_name string and an OfficialPvPAppRecData.
/// </summary>
[Packet(PacketType.O_PV_P_REC_APP_RES)]
public class OPvPRecAppResponse : ResponsePacket
{
	public ServerApiResult result;
	public string team_name;
	public OfficialPvPAppRecData info;
}
