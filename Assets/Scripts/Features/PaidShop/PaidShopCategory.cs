namespace PaidShop
{
	/// <summary>
	/// The shop's category tabs. Page i of the shop window is (PaidShopCategory)i, so the order is
	/// the page order; MAX means no category is shown yet.
	/// </summary>
	public enum PaidShopCategory
	{
		Pickup,
		Beginner,
		EquipGacha,
		ItemGacha,
		AvatarGacha,
		Other,
		Shop,
		MAX,
	}
}
