/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class TechnicalBattleResult
{
	public AddCampaignReward addCampaignReward;
	public int best_score;
	public int reward_exp;
	public int reward_money;
	public int reward_jexp;
	public int score;
	public int past_time_ms;
	public int kill_count;
	public int level;
	public string guild_name;
}
