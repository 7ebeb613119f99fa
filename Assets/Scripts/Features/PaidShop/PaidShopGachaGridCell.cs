namespace PaidShop
{
	/// <summary>
	/// One row of the gacha page: a title, a description and the root its gacha icons go under,
	/// the same parts as the pickup page's row.
	/// </summary>
	public class PaidShopGachaGridCell : PaidShopPickupGridCell
	{
	}
}
