namespace PaidShop
{
	/// <summary>
	/// The store side of a gacha sold for real money: the gacha id and the id of its product in the
	/// platform store.
	/// </summary>
	public class GachaStoreProduct
	{
		public int Gacha_id;
		public string Appleid;
		/// <summary>True for the gold gacha, false for the gem gacha.</summary>
		public bool isGold;
	}

	/// <summary>Payment state of a store gacha.</summary>
	public class GachaPaymentState
	{
		/// <summary>A store payment for this gacha is in progress.</summary>
		public bool isMakingPayMent;
	}
}
