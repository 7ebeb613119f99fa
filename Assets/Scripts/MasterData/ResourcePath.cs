/// <summary>Resource folders and prefabs (Resources.Load / CreateUi paths).</summary>
public static class ResourcePath
{
	public const string GUILD_ROOM_PATH = "GuildRoom/";
	public const string GUILD_MANAGER_UI_PATH = "GuildManager/";
	public const string UI_PREFAB_PATH = "UI/";
	/// <summary>
	/// Both aliases are constants equal to UI_PREFAB_PATH, so changing UI_PREFAB_PATH changes them
	/// too.
	/// </summary>
	public const string UiPrefabPath = UI_PREFAB_PATH;
	public const string uiPrefabPath = UI_PREFAB_PATH;
	/// <summary>
	/// Folder paths end in "/" so a prefab name can be appended directly; this one is "UI/Common/".
	/// </summary>
	public const string COMMOM_UI_ROOT = UI_PREFAB_PATH + "Common/";
	public const string BarPrefab = UI_PREFAB_PATH + "BarPrefab";
	public const string ChipPrefab = UI_PREFAB_PATH + "ChipPrefab";
	public const string WVW_FIXED_CHAT_SELECT_WINDOW = UI_PREFAB_PATH + "WvW/WvWFixedChatSelectWindow";
	public const string WVW_CONSOLE_HEAL_CONFIRM_WINDOW = UI_PREFAB_PATH + "WvW/HealConfirmWindow";

	/// <summary>Path of a common item image.</summary>
	public static string GetCommonItemPath(string name)
	{
		// Writes out "Common/" again rather than using COMMOM_UI_ROOT: "Potion" gives
		// "UI/Common/Item/Potion".
		return UI_PREFAB_PATH + "Common/Item/" + name;
	}
}
