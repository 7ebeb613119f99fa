/// <summary>One character of the PvP total ranking.</summary>
public struct PvpTotalRanking
{
	public int character_no;
	public string name;
	public int level;
	public int job_no;
	public int guild_no;
	public int pvp_point;
	public int rankingRank;
	public int sort_index;
	public int league_rank;
	public int league_RankingRank;
	/// <summary>The character has a league rank (shown only while a league runs).</summary>
	public bool league_response;
}
