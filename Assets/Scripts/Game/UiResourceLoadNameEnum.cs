/// <summary>
/// Resources paths of windows created by name.
/// </summary>
public static class UiResourceLoadNameEnum
{
	/// <summary>The PvP ranking menu window (PvPRanking.RankingMenuWindow).</summary>
	public const string RANKING_MENU_WINDOW = "UI/Prefab/PvPRanking/RankingMenuWindow";
}
