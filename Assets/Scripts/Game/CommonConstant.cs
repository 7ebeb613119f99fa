/// <summary>
/// Keys of the values the help book keeps in PlayerPrefs: the current "helpNo:state," list and the
/// older per-page keys (UserKeyHelpBookNo + index) it replaces.
/// </summary>
public static class CommonConstant
{
	public const string UserKeyHelpBookNew = "HelpBookNew";
	public const string UserKeyHelpBook = "HelpBook";
	public const string UserKeyHelpBookNo = "HelpBookNo";
}
