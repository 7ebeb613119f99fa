/// <summary>
/// Response registered for PacketType.ON_RES, adding no fields to ResponsePacket.
/// </summary>
[Packet(PacketType.ON_RES)]
public class onResponse : ResponsePacket
{
}
