/// <summary>
/// Request carrying a single int value; its reply holds only the ServerApiResult of the call.
/// </summary>
[Packet(PacketType.O_GV_G_MAKE_REQ, typeof(OGvGMakeResponse))]
public class OGvGMakeRequest : RequestPacket
{
	public int value;

	public OGvGMakeRequest()
	{
	}

	public OGvGMakeRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.O_GV_G_MAKE_RES)]
public class OGvGMakeResponse : ResponsePacket
{
	public ServerApiResult result;
}
