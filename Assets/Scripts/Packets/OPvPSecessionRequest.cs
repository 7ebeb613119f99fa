/// <summary>
/// Request carrying one string and one int, set together by its full constructor; the reply holds
/// only a ServerApiResult.
/// </summary>
[Packet(PacketType.O_PV_P_SECESSION_REQ, typeof(OPvPSecessionResponse))]
public class OPvPSecessionRequest : RequestPacket
{
	public string text;
	public int value;

	public OPvPSecessionRequest()
	{
	}

	public OPvPSecessionRequest(string text, int value)
	{
		this.text = text;
		this.value = value;
	}
}

[Packet(PacketType.O_PV_P_SECESSION_RES)]
public class OPvPSecessionResponse : ResponsePacket
{
	public ServerApiResult result;
}
