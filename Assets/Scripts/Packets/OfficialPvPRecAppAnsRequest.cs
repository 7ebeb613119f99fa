/// <summary>
/// Request carrying a single int value, answered by OPvPRecAppResponse.
/// </summary>
[Packet(PacketType.OFFICIAL_PV_P_REC_APP_ANS_REQ, typeof(OPvPRecAppResponse))]
public class OfficialPvPRecAppAnsRequest : RequestPacket
{
	public int value;

	public OfficialPvPRecAppAnsRequest()
	{
	}

	public OfficialPvPRecAppAnsRequest(int value)
	{
		this.value = value;
	}
}
