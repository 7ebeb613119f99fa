/// <summary>
/// A request with no fields under BLACK_LIST_GET_REQ. Its reply holds a BlackListElement array.
/// </summary>
[Packet(PacketType.BLACK_LIST_GET_REQ, typeof(BlackListGetResponsePacket))]
public class BlackListGetRequest : RequestPacket
{
	public BlackListGetRequest()
	{
	}
}

[Packet(PacketType.BLACK_LIST_GET_RES)]
public class BlackListGetResponsePacket : ResponsePacket
{
	public BlackListElement[] list;
}
