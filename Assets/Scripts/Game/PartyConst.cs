/// <summary>Prefabs and object names of the party windows.</summary>
public static class PartyConst
{
	public static class Resources
	{
		/// <summary>Folder of the party prefabs (given to CreateUi as the UI root's name).</summary>
		public const string PREFAB_PATH = "Party/";
		public const string PARTY_SEARCHING_PATH_PREFAB = PREFAB_PATH + "PartySearchingWindow";
		public const string PARTY_LEADER_PATH_PREFAB = PREFAB_PATH + "PartyInfoWindow";
		public const string PARTY_MENU_PATH_PREFAB = PREFAB_PATH + "PartyMenuWindow";
	}

	public static class UI
	{
		public const string PARTY_INVITE_BREAK_BUTTON = "InviteBreakButton";
	}

	public static class Window
	{
		/// <summary>Prefab of the party window manager.</summary>
		public const string PartyManager = Resources.PREFAB_PATH + "PartyWindowManager";
	}
}
