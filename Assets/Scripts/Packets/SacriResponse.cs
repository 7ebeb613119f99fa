/// <summary>
/// Field-less reply bound to SACRI_RES; its packet type is its only content.
/// </summary>
[Packet(PacketType.SACRI_RES)]
public class SacriResponse : ResponsePacket
{
}
