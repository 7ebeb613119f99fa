/// <summary>
/// GV ranking request; the two-argument constructor sets only arg0 and arg1, so season and
/// client_category stay 0. The reply's infoS is a single int.
/// </summary>
[Packet(PacketType.LEAGUE_GV_RANKING_REQ, typeof(LeagueGvRankingResponse))]
public class LeagueGvRankingRequest : RequestPacket
{
	public int season;
	public int client_category;
	public int arg0;
	public bool arg1;

	public LeagueGvRankingRequest(int arg0, bool arg1)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
	}

	public LeagueGvRankingRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_GV_RANKING_RES)]
public class LeagueGvRankingResponse : ResponsePacket
{
	public int infoS;
}
