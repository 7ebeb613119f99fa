/// <summary>
/// Field-less reply bound to SPORT_GET_DEADLINE_INFO_RES; only its packet type carries information.
/// </summary>
[Packet(PacketType.SPORT_GET_DEADLINE_INFO_RES)]
public class SportGetDeadlineInfoResponse : ResponsePacket
{
}
