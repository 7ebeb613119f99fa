/// <summary>
/// Resources folders of the game's prefabs.
/// </summary>
public static class ProjectGResource
{
	/// <summary>Folder of the window prefabs; a window's path below it is appended.</summary>
	public const string WINDOW_PREFAB_PATH = "UI/Prefab/";
}
