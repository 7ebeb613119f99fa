/// <summary>
/// Cancels a league entry for a season and rule type; the reply returns only an API result.
/// </summary>
[Packet(PacketType.LEAGUE_ENTRY_CANCEL_REQ, typeof(LeagueEntryCancelResponse))]
public class LeagueEntryCancelRequest : RequestPacket
{
	public int season;
	public int rule_type;

	public LeagueEntryCancelRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_ENTRY_CANCEL_RES)]
public class LeagueEntryCancelResponse : ResponsePacket
{
	public ServerApiResult result;
}
