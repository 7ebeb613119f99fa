/// <summary>
/// Resources paths of the WvW windows.
/// </summary>
public static class UIResourcePath
{
	/// <summary>Folder the common UI prefab paths are relative to (the Resources root).</summary>
	public const string COMMOM_UI_ROOT = "";
	/// <summary>The WvW console's heal confirmation window (WvWConsole.HealConfirmWindow).</summary>
	public const string WVW_CONSOLE_HEAL_CONFIRM_WINDOW = "ui/WvW/WvWConsole/HealConfirmWindow";
}
