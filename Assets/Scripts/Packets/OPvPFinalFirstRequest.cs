/// <summary>
/// Request carrying a single int value; the paired OPvPFinalFirstResponse holds only the
/// ServerApiResult of the call.
/// </summary>
[Packet(PacketType.O_PV_P_FINAL_FIRST_REQ, typeof(OPvPFinalFirstResponse))]
public class OPvPFinalFirstRequest : RequestPacket
{
	public int value;

	public OPvPFinalFirstRequest()
	{
	}

	public OPvPFinalFirstRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.O_PV_P_FINAL_FIRST_RES)]
public class OPvPFinalFirstResponse : ResponsePacket
{
	public ServerApiResult result;
}
