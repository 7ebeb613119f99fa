namespace PaidShop
{
	/// <summary>Assets of the paid shop frame.</summary>
	public static class PaidShopFrameConstants
	{
		/// <summary>Sound effect played when a draw or purchase result arrives.</summary>
		public const string FetchSpinResultSEPath = "UiSe_GachaResult";
	}
}
