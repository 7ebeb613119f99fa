/// <summary>
/// Resources folders of the base UI prefabs.
/// </summary>
public static class BasePrefabDir
{
	/// <summary>Folder of the common base UI prefabs (popups, dialogs); the prefab name is appended.</summary>
	public const string CommonPrefabDirPath = "prefab/common/baseui/";
}
