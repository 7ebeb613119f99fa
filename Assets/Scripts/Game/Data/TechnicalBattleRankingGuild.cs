/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct TechnicalBattleRankingGuild
{
	public int guild_no;
	public string guild_name;
	public int score;
	public int best_score;
	public int past_time_ms;
	public int kill_count;
	public int level;
	public int reward_exp;
	public int reward_jexp;
	public int reward_money;
	public int addCampaignReward;
	public TechnicalBattleRankingMulti.Info[] memberS;
}
