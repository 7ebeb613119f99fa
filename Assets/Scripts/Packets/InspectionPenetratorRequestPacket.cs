/// <summary>
/// Tells the server that this client inspects (looks through) other players; sent without waiting for a reply.
/// </summary>
[Packet(PacketType.INSPECTION_PENETRATOR_REQ)]
public class InspectionPenetratorRequestPacket : RequestPacket
{
}
