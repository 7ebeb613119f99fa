/// <summary>Where the item-money shop's prefabs sit under the prefab folder (ResourcesPath.ASSETS_BUNDLE_PREFAB_UI).</summary>
public static class AcShopWindow
{
	public const string AcShopPath = "AcShop/";
}
