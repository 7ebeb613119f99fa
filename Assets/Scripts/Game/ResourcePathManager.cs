/// <summary>Resource paths of the dungeon menus' prefabs.</summary>
public static class ResourcePathManager
{
	/// <summary>
	/// Ends in a slash so each getter below can append a prefab name directly, giving e.g.
	/// "Prefab/Dungeon/EvolutionDungeonMenu".
	/// </summary>
	private const string DUNGEON_MENU_FOLDER = "Prefab/Dungeon/";

	public static string GetEvolutionDungeonMenuPrefabPath()
	{
		return DUNGEON_MENU_FOLDER + "EvolutionDungeonMenu";
	}

	/// <summary>
	/// Builds its path the same way, giving "Prefab/Dungeon/ChallengeDungeonMenu".
	/// </summary>
	public static string GetChallengeDungeonMenuPrefab()
	{
		return DUNGEON_MENU_FOLDER + "ChallengeDungeonMenu";
	}
}
