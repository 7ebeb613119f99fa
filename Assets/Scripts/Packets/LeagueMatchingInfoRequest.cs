/// <summary>
/// Asks for league matching info by season and rule type; the reply gives an API result and
/// waitDuration_sec.
/// </summary>
[Packet(PacketType.LEAGUE_MATCHING_INFO_REQ, typeof(LeagueMatchingInfoResponse))]
public class LeagueMatchingInfoRequest : RequestPacket
{
	public int season;
	public int rule_type;

	public LeagueMatchingInfoRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_MATCHING_INFO_RES)]
public class LeagueMatchingInfoResponse : ResponsePacket
{
	public ServerApiResult result;
	public int waitDuration_sec;
}
