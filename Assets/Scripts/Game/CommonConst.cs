/// <summary>
/// Names shared by the sign-in windows: the GameObject name of a window's back component, which
/// OnChildClick treats like the back key.
/// </summary>
public static class CommonConst
{
	public const string UI_BACK_COMPONENT = GameConstants.UI_BACK_BUTTON;
}
