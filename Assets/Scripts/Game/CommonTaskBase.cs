/// <summary>
/// Codes and prefabs shared by the AC shop screens: the product type codes the shop's product
/// data carries (ProductData.product_type), the monthly course icon, and the prefabs of a product
/// bar and of the shop's error window.
/// </summary>
public static class CommonTaskBase
{
	public const string product_type_coin = "coin";
	public const string product_type_non_iab_item = "non_iab_item";
	public const string product_type_monthly_course = "monthly_course";
	public const string product_type_pack_iab_item = "pack_iab_item";
	public const string product_type_rare_setup = "rare_setup";
	public const string product_type_pack_pass_item = "pack_pass_item";
	public const string product_type_money = "money";
	public const string product_type_sale_item = "sale_item";
	public const string product_type_sale_price_item = "sale_price_item";
	public const string product_type_subscription_member = "subscription_member";
	public const string product_type_chara_open = "chara_open";

	/// <summary>Sprite of the monthly course products.</summary>
	public const string product_type_monthly_course_icon_name = "icon_monthly_course";

	/// <summary>Bar of a course product (ACShopBar).</summary>
	public const string item_prefab_path_base = "UI/Prefab/ACShop/ACShopCourseBar";
	/// <summary>Bar of an item product (ACShopBar).</summary>
	public const string item_prefab_path = "UI/Prefab/ACShop/ACShopBar";
	/// <summary>The shop's OK (error) window.</summary>
	public const string ok_window_prefab_path = "UI/Prefab/ACShop/ACShopOkWindow";
}
