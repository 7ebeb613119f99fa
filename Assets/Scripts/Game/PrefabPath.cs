/// <summary>
/// Resources paths of prefabs created by path: the folder of the personal (player-owned) objects,
/// and single windows.
/// </summary>
public static class PrefabPath
{
	/// <summary>Folder of the personal objects (a street stall...); the prefab name is appended.</summary>
	public const string PATH_PERSONAL_RESOURCE = "Prefabs/Personal/";
	/// <summary>The revival item purchase window (RevivalItemBuyEnterWindow).</summary>
	public const string REVIVALITEMBUY_ENTER_WINDOW = "UI/Prefab/RevivalItemBuyEnterWindow";
}
