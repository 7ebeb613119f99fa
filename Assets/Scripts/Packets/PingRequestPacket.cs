/// <summary>
/// Empty ping request under PACKET_TYPE_PING, with no linked response type.
/// </summary>
[Packet(PacketType.PACKET_TYPE_PING)]
public class PingRequestPacket : RequestPacket
{
	public PingRequestPacket()
	{
	}
}
