/// <summary>
/// An empty reply type that SportGetMemberWillRequest names as its answer.
/// </summary>
[Packet(PacketType.SPORT_GET_WILL_RES)]
public class SportGetWillResponse : ResponsePacket
{
}
