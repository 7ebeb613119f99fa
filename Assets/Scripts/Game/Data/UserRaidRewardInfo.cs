/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class UserRaidRewardInfo
{
	public int reward_rank;
	public int add_exp;
	public int add_jexp;
	public int add_money;
	public UserRaidItemInfo[] item_infoS;
}
