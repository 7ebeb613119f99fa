namespace PaidShop
{
	public partial class PaidShopDetailWindow
	{
		/// <summary>Gems held after the last purchase made from this window.</summary>
		public GemData lastGemData { get; private set; }

		/// <summary>
		/// A gem purchase made from this window has finished: the held gems are kept and, when it
		/// went through, the prices and tags are brought up to date.
		/// </summary>
		public void OnPurchaseFinish(PaidShopUtil.PurchaseResult result, GemData gem)
		{
			lastGemData = gem;
			if (result == PaidShopUtil.PurchaseResult.Success)
			{
				UpdatePrice();
				UpdateTag();
			}
		}
	}
}
