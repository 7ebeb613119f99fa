/// <summary>
/// A reply tagged BOX_MOVE_SACRI_RES that declares no fields of its own.
/// </summary>
[Packet(PacketType.BOX_MOVE_SACRI_RES)]
public class BoxMoveSacriResponse : ResponsePacket
{
}
