/// <summary>Folders of the UI prefabs.</summary>
public static class UiPath
{
	/// <summary>Folder of the common windows (a window's prefab name follows).</summary>
	public const string COMMON = ResourcePath.COMMOM_UI_ROOT;
}
