/// <summary>
/// Field-less reply bound to PACKET_TYPE_REFILE_FORCED_MOVE_MAP, so only its packet type carries
/// information.
/// </summary>
[Packet(PacketType.PACKET_TYPE_REFILE_FORCED_MOVE_MAP)]
public class ReliefForcedMoveMapNoticeResponsePacket : ResponsePacket
{
}
