/// <summary>Prefabs of the challenge dungeon main menu.</summary>
public static class ChallengeDungeonMenuConstants
{
	public static class Path
	{
		public const string MAIN_MENU = "Challenge_dungeon/Challenge_dungeon_main_menu";
		/// <summary>One dungeon's bar in the menu's list.</summary>
		public const string BAR = "Challenge_dungeon/Challenge_dungeon_main_menu_bar";
	}
}
