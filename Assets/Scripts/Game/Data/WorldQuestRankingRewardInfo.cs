/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class WorldQuestRankingRewardInfo
{
	public int exp;
	public int jexp;
	public int money;
	public int itemID;
	public int rank;
	public int num;
}
