/// <summary>
/// Empty request of the second type, reusing EverydayLoginGetInfoResponsePacket as its reply.
/// </summary>
[Packet(PacketType.EVERYDAY_LOGIN_GET_INFO_REQ2, typeof(EverydayLoginGetInfoResponsePacket))]
public class EverydayLoginGetInfoRequestPacket : RequestPacket
{
	public EverydayLoginGetInfoRequestPacket()
	{
	}
}
