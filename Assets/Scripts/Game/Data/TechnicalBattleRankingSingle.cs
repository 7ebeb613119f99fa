/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct TechnicalBattleRankingSingle
{
	public int character_no;
	public string name;
	public int level;
	public string guild_name;
	public int score;
	public int best_score;
	public int past_time_ms;
	public int kill_count;
	public int reward_exp;
	public int reward_jexp;
	public int reward_money;
	public int addCampaignReward;
}
