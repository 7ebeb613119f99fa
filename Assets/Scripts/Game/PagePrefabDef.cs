/// <summary>
/// Resources paths of the recycle point pages.
/// </summary>
public static class PagePrefabDef
{
	/// <summary>The trade menu page (RecyclePoint.RecyclePointTradeMenu).</summary>
	public const string TRADE_MENU = "UI/Prefab/RecyclePoint/RecyclePointTradeMenu";
}
