public partial class AcShopIconBar
{
	/// <summary>The bar prefab (Resources path).</summary>
	public const string PREFAB_PATH = ResourcesPath.ASSETS_BUNDLE_PREFAB_UI + AcShopWindow.AcShopPath + "AcShopIconBar";
}
