/// <summary>Builds resource paths of UI prefabs.</summary>
public static class CreatePath
{
	/// <summary>A UI prefab's resource path from its path under the UI prefab folder.</summary>
	public static string Resource(string path)
	{
		return ResourcePath.UI_PREFAB_PATH + path;
	}
}
