/// <summary>
/// A request with no fields whose Packet attribute names SportGetRoundInfoResponse, also empty, as
/// its reply.
/// </summary>
[Packet(PacketType.SPORT_GET_ROUND_INFO_REQ, typeof(SportGetRoundInfoResponse))]
public class SportGetRoundInfoRequest : RequestPacket
{
	public SportGetRoundInfoRequest()
	{
	}
}

[Packet(PacketType.SPORT_GET_ROUND_INFO_RES)]
public class SportGetRoundInfoResponse : ResponsePacket
{
}
