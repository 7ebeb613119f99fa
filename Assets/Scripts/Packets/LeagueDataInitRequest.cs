/// <summary>
/// Asks to initialize league data for a season and rule type; the reply holds one API result.
/// </summary>
[Packet(PacketType.LEAGUE_DATA_INIT_REQ, typeof(LeagueDataInitResponse))]
public class LeagueDataInitRequest : RequestPacket
{
	public int season;
	public int rule_type;

	public LeagueDataInitRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_DATA_INIT_RES)]
public class LeagueDataInitResponse : ResponsePacket
{
	public ServerApiResult result;
}
