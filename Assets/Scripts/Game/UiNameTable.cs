/// <summary>
/// Names under which windows are created: the window's own name (when there is no UI root of
/// that name, CommonApiBase.CreateUi puts it under the scene's UI root), and the UI roots by
/// number (UIRootControl).
/// </summary>
public static class UiNameTable
{
	public const string GUILD_CREATE_EXEC = "GuildCreateExec";

	/// <summary>UI root names, indexed by UIRootControl.</summary>
	public static readonly string[] UI_ROOT_NUM = { GameConstants.UI_ROOT_PATH };
}
