/// <summary>
/// Response registered for PacketType.GET_RES, adding no fields to ResponsePacket.
/// </summary>
[Packet(PacketType.GET_RES)]
public class getResponse : ResponsePacket
{
}
