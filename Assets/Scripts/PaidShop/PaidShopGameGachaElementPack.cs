/*
 * Pairs a paid-shop gacha element with its game gacha element; the public constructor fixes both
 * references, and they cannot be reassigned afterwards.
 */
namespace PaidShop
{
	public class PaidShopGameGachaElementPack
	{
		/// <summary>
		/// ペイショップのアイテム
		/// </summary>
		public readonly PaidShopGameGachaElement paidShopElement;

		/// <summary>
		/// ゲーム課金情報
		/// </summary>
		public readonly GameGachasElement gachaElement;

		private PaidShopGameGachaElementPack() { }

		public PaidShopGameGachaElementPack(PaidShopGameGachaElement paidShopElement, GameGachasElement gachaElement)
		{
			this.paidShopElement = paidShopElement;

			this.gachaElement = gachaElement;
		}
	}
}
