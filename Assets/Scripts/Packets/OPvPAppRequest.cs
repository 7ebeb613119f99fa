/// <summary>
/// Request carrying two ints, value1 and value2, whose reply OPvPAppResponse holds only a
/// ServerApiResult.
/// </summary>
[Packet(PacketType.O_PV_P_APP_REQ, typeof(OPvPAppResponse))]
public class OPvPAppRequest : RequestPacket
{
	public int value1;
	public int value2;

	public OPvPAppRequest()
	{
	}

	public OPvPAppRequest(int value1, int value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}
}

[Packet(PacketType.O_PV_P_APP_RES)]
public class OPvPAppResponse : ResponsePacket
{
	public ServerApiResult result;
}
