/// <summary>
/// PV ranking request with paging fields page and limit. The three-argument constructor sets only
/// arg0 to arg2, so season, rule_type, page and limit stay 0. The reply is a PvpTotalRanking array.
/// </summary>
[Packet(PacketType.LEAGUE_PV_RANKING_REQ, typeof(LeaguePvRankingResponse))]
public class LeaguePvRankingRequest : RequestPacket
{
	public int season;
	public int rule_type;
	public int page;
	public int limit;
	public int arg0;
	public bool arg1;
	public int arg2;

	public LeaguePvRankingRequest(int arg0, bool arg1, int arg2)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
	}

	public LeaguePvRankingRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_PV_RANKING_RES)]
public class LeaguePvRankingResponse : ResponsePacket
{
	public PvpTotalRanking[] infoS;
}
