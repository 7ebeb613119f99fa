/// <summary>Folders under Resources that prefabs are loaded from.</summary>
public static class ResourcesPath
{
	/// <summary>The UI prefab folder (the item-money shop's manager is loaded from Prefabs/ACShop/).</summary>
	public const string ASSETS_BUNDLE_PREFAB_UI = "Prefabs/";
}
