namespace PaidShop
{
	/// <summary>Prefabs of the shop's recommended page (beside the gacha page's cells).</summary>
	public static class PaidShopDefaultValues
	{
		private const string PREFAB_FOLDER = "__Prefabs/UI/PaidShop/";

		public const string NORMAL_ICON_GRID_CELL_PREFAB_PATH = PREFAB_FOLDER + "PaidShopNormalIconGridCell";
		public const string PIKCUP_GACHA_CELL_PREFAB_PATH = PREFAB_FOLDER + "PaidShopPickupGridCell";
		public const string NORMAL_ICON_CELL_PREFAB_PATH = PREFAB_FOLDER + "PaidShopNormalIconCell";
	}
}
