/// <summary>
/// A request with no fields whose Packet attribute names SportGetDeadlineInfoResponse as its reply.
/// </summary>
[Packet(PacketType.SPORT_GET_SIMPLE_DEADLINE_INFO_REQ, typeof(SportGetDeadlineInfoResponse))]
public class SportGetSimpleDeadlineInfoRequest : RequestPacket
{
	public SportGetSimpleDeadlineInfoRequest()
	{
	}
}
