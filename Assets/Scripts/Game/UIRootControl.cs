/// <summary>
/// The UI roots by number (an index of UiNameTable.UI_ROOT_NUM).
/// </summary>
public enum UIRootControl
{
	/// <summary>The root the windows (boards) are created under, the game's 2D UI root.</summary>
	BoardNum = 0,
}
