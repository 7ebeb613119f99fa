/// <summary>UI roots and prefab paths the shop box windows are created from (CommonApiBase.CreateUi).</summary>
public static class UiPrefabPaths
{
	/// <summary>The UI root the shop box windows are made under (the same one as ShopBoxWindow).</summary>
	public const string SHOP_BOX = "FieldApplication.prefab";
	/// <summary>The shop box detail window prefab.</summary>
	public const string DETAIL_DIR = "ShopBoxDetailWindow";
}
