/// <summary>
/// League result request; the int constructor sets only arg0, so season and rule_type stay 0. The
/// reply, also used by the GV result request, holds win, lose, draw and play totals, both overall
/// and for the season.
/// </summary>
[Packet(PacketType.LEAGUE_RESULT_GET_REQ, typeof(LeagueResultGetResponse))]
public class LeagueResultGetRequest : RequestPacket
{
	public int season;
	public int rule_type;
	public int arg0;

	public LeagueResultGetRequest(int arg0)
	{
		this.arg0 = arg0;
	}

	public LeagueResultGetRequest()
	{
	}
}

[Packet(PacketType.LEAGUE_RESULT_GET_RES)]
public class LeagueResultGetResponse : ResponsePacket
{
	public int rankMatchTotalWin;
	public int rankMatchTotalLose;
	public int rankMatchTotalDraw;
	public int rankMatchSeasonWin;
	public int rankMatchSeasonLose;
	public int rankMatchSeasonDraw;
	public int rankMatchSeasonTotalPlay;
	public int rankMatchTotalTotalPlay;
}
