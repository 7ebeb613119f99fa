/// <summary>
/// Resources paths of windows created by path.
/// </summary>
public static class ResourcePathTable
{
	/// <summary>The guild creation window (GuildCreateExec).</summary>
	public const string RESOURCE_PATH_UI_GUILD = "UI/Prefab/Guild/GuildCreateExec";
	/// <summary>The start dash campaign application window of the shop scene.</summary>
	public const string Path_UI_ShopScene_StartDash_CampaignApplyWindow = "UI/ShopScene/StartDash/CampaignApplyWindow";
}
