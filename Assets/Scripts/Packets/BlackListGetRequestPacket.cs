/// <summary>
/// A request with no fields under BLACK_LIST_GET_REQ2 that expects the same
/// BlackListGetResponsePacket.
/// </summary>
[Packet(PacketType.BLACK_LIST_GET_REQ2, typeof(BlackListGetResponsePacket))]
public class BlackListGetRequestPacket : RequestPacket
{
	public BlackListGetRequestPacket()
	{
	}
}
