/// <summary>
/// Request carrying a single int value, answered by OPvPGetCallForJobListResponse.
/// </summary>
[Packet(PacketType.O_PV_P_GET_CALL_FOR_JOB_REQ, typeof(OPvPGetCallForJobListResponse))]
public class OPvPGetCallForJobRequest : RequestPacket
{
	public int value;

	public OPvPGetCallForJobRequest()
	{
	}

	public OPvPGetCallForJobRequest(int value)
	{
		this.value = value;
	}
}
