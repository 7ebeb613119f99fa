/// <summary>
/// A reply that carries an array of TrapInfo in trapInfoS.
/// </summary>
[Packet(PacketType.PACKET_TYPE_TRAP_KBN)]
public class TrapInfoResponsePacket : ResponsePacket
{
	public TrapInfo[] trapInfoS;
}
