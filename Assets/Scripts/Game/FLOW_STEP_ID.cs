/// <summary>
/// The game's flow steps by the UI root their windows are created under.
/// </summary>
public static class FLOW_STEP_ID
{
	/// <summary>Windows common to every step, under the game's 2D UI root.</summary>
	public const string COMMON = GameConstants.UI_ROOT_PATH;
}
