/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class CampaignInfo
{
	/// <summary>The campaign (CampaignData) and whether the player has applied to it.</summary>
	public int CampaignNo;
	public bool IsApplied;
}
