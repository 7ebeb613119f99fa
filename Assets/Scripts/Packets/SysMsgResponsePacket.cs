/// <summary>
/// A reply that carries a single message string in inMessage.
/// </summary>
[Packet(PacketType.PACKET_TYPE_SYSMSG)]
public class SysMsgResponsePacket : ResponsePacket
{
	public string inMessage;
}
