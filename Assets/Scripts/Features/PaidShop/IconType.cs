namespace PaidShop
{
	/// <summary>
	/// What a shop icon opens when it is selected.
	/// </summary>
	public enum IconType
	{
		Gacha,
		FreeGacha,
		GameGacha,
		WebView,
		Item,
		Cource,
	}
}
