/// <summary>
/// Request with a single int value, answered by a reply holding only a ServerApiResult.
/// </summary>
[Packet(PacketType.SIEGE_SEND_APP_REQ, typeof(SiegeSendAppResponse))]
public class SiegeSendAppRequest : RequestPacket
{
	public int value;

	public SiegeSendAppRequest()
	{
	}

	public SiegeSendAppRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.SIEGE_SEND_APP_RES)]
public class SiegeSendAppResponse : ResponsePacket
{
	public ServerApiResult result;
}
