/// <summary>
/// Response registered for PacketType.RECIEVE_RES, adding no fields to ResponsePacket.
/// </summary>
[Packet(PacketType.RECIEVE_RES)]
public class recieveResponse : ResponsePacket
{
}
