/// <summary>Prefab paths of windows (the second argument of CommonApiBase.CreateUi).</summary>
public static class UiPrefabName
{
	public const string EVOLUTION_ITEM_COUNT_WINDOW = "Evolution/EvolutionItemCountWindow";
	public const string YES_NO_WINDOW = "Common/Window_yesno";
}
