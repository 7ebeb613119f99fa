/// <summary>Rewards a running campaign adds on top of a result's own (server reply data).</summary>
public struct AddCampaignReward
{
	public int exp;
	public int money;
	public int jexp;
}
