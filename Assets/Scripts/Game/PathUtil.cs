/// <summary>
/// Resources paths of the defense (raid) screens' prefabs.
/// </summary>
public static class PathUtil
{
	/// <summary>The defense reward window (DefenseRewardWindow).</summary>
	public const string UiDefenseRewardPath = "UI/Prefab/DefenseRewardWindow";
	/// <summary>One bar of the defense ranking list (DefenseRankingKindBar).</summary>
	public const string UiDefenseRankingBarPath = "UI/Prefab/DefenseRankingKindBar";
}
