/// <summary>
/// An error reply with no fields beyond those of ResponsePacket.
/// </summary>
[Packet(PacketType.PACKET_TYPE_ERROR)]
public class ErrorResponsePacket : ResponsePacket
{
}
