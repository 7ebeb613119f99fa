[Packet(PacketType.O_PV_P_GET_CALL_FOR_JOB_REQ)]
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
