/// <summary>
/// Reply to OPvPGetCallForJobRequest with two OfficialPvpTeamdata arrays, call and infoS.
/// </summary>
[Packet(PacketType.O_PV_P_GET_CALL_FOR_JOB_LIST_RES)]
public class OPvPGetCallForJobListResponse : ResponsePacket
{
	public OfficialPvpTeamdata[] call;
	public OfficialPvpTeamdata[] infoS;
}
