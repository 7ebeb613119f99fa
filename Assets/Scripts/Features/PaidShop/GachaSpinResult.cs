using System;

namespace PaidShop
{
	/// <summary>
	/// Result of a draw as the direction shows it: the purchase, the drawn gacha, the thank-you
	/// coaster id it comes with and when the gacha's sale ends (unix seconds).
	/// </summary>
	public class GachaSpinResult
	{
		/// <summary>A coaster id; 0 is none.</summary>
		public struct CoasterId
		{
			public int id;

			public bool isValid()
			{
				return id != 0;
			}
		}

		public GachaPurchaseInfo purchase;
		public GachaDetailInfo info;
		public CoasterId thanks;
		public long gacha_expired;

		public long getGachaExpired()
		{
			return gacha_expired;
		}

		/// <summary>The prize with the coaster id among the drawn prizes, or null.</summary>
		public GachaPrize GetCoasterById(CoasterId coaster)
		{
			if (info == null || info.gacha_prize == null)
			{
				return null;
			}
			return Array.Find(info.gacha_prize, prize => prize.prize_id == coaster.id);
		}
	}
}
