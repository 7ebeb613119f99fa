/// <summary>Where the menus' common windows are created.</summary>
public static class MenuManagerBase
{
	/// <summary>The UI root the common base windows (BasePrefabDir.CommonPrefabDirPath) go under.</summary>
	public const string PrefabDirPath_Common = GameConstants.UI_ROOT_PATH;
}
