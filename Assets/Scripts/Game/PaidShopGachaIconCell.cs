namespace PaidShop
{
	/// <summary>One icon of the gacha page's grid: a gacha or an item on sale, as the icon base shows it.</summary>
	public class PaidShopGachaIconCell : PaidShopIconBase
	{
	}
}
