public partial class TechBattleRewardBar
{
	/// <summary>Prefab of one reward tier bar of the ranking reward list.</summary>
	public const string BAR_PREFAB_PATH = "TechBattle/TechBattleRewardBar";
}
