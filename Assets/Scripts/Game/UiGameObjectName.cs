/// <summary>Names of the UI roots windows are put under (the first argument of CommonApiBase.CreateUi).</summary>
public static class UiGameObjectName
{
	public const string RARE_CHANGE_BAR_WINDOW = GameConstants.UI_ROOT_PATH;
	public const string YES_NO_WINDOW = GameConstants.UI_ROOT_PATH;
}
