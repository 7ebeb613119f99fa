/// <summary>
/// Empty request whose reply carries only a ServerApiResult code.
/// </summary>
[Packet(PacketType.FACEBOOK_GAIN_REQ, typeof(FacebookGainResponse))]
public class FacebookGainRequest : RequestPacket
{
	public FacebookGainRequest()
	{
	}
}

[Packet(PacketType.FACEBOOK_GAIN_RES)]
public class FacebookGainResponse : ResponsePacket
{
	public ServerApiResult result;
}
