/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class TotalPointRankingEventRanking
{
	public int accountNo;
	public int characterNo;
	public string characterName;
	public int rankingRank;
	public int rankingPoint;
}
