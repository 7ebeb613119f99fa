/// <summary>
/// Request carrying three ints, answered by OPvPAppResSendResponse, which is declared on its own
/// and holds only a ServerApiResult.
/// </summary>
[Packet(PacketType.O_PV_P_ANS_APP_RESULT_SEND_REQ, typeof(OPvPAppResSendResponse))]
public class OPvPAnsAppResultSendRequest : RequestPacket
{
	public int value1;
	public int value2;
	public int value3;

	public OPvPAnsAppResultSendRequest()
	{
	}

	public OPvPAnsAppResultSendRequest(int value1, int value2, int value3)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
	}
}
