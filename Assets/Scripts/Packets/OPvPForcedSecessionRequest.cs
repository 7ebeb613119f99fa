/// <summary>
/// Request carrying two strings and two ints in alternating order, all four set together by the
/// full constructor; the reply holds only a ServerApiResult.
/// </summary>
[Packet(PacketType.O_PV_P_FORCED_SECESSION_REQ, typeof(OPvPForcedSecessionResponse))]
public class OPvPForcedSecessionRequest : RequestPacket
{
	public string text1;
	public int value1;
	public string text2;
	public int value2;

	public OPvPForcedSecessionRequest()
	{
	}

	public OPvPForcedSecessionRequest(string text1, int value1, string text2, int value2)
	{
		this.text1 = text1;
		this.value1 = value1;
		this.text2 = text2;
		this.value2 = value2;
	}
}

[Packet(PacketType.O_PV_P_FORCED_SECESSION_RES)]
public class OPvPForcedSecessionResponse : ResponsePacket
{
	public ServerApiResult result;
}
