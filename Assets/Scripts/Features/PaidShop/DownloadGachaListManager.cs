using System;
using System.Collections.Generic;

namespace PaidShop
{
	/// <summary>
	/// Downloaded gacha details, by gacha id and by store product id, for the gachas sold in the
	/// platform store (the gem gacha and the gold gacha).
	/// </summary>
	public class DownloadGachaListManager
	{
		private static DownloadGachaListManager instance;

		public static DownloadGachaListManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DownloadGachaListManager();
				}
				return instance;
			}
		}

		private readonly Dictionary<int, GachaDetailInfo> gachaDetails = new Dictionary<int, GachaDetailInfo>();
		private readonly Dictionary<string, GachaDetailInfo> appleGachaDetails = new Dictionary<string, GachaDetailInfo>();

		public void SetGachaDetailDictionaly(int gachaId, GachaDetailInfo info)
		{
			gachaDetails[gachaId] = info;
		}

		public void SetAppleGachaDetailDictionaly(string storeId, GachaDetailInfo info)
		{
			if (string.IsNullOrEmpty(storeId))
			{
				return;
			}
			appleGachaDetails[storeId] = info;
		}

		/// <summary>The store gacha sold for gems, or null.</summary>
		public GachaDetailInfo GetAppleGachaGemDetail()
		{
			return FindAppleGacha(false);
		}

		/// <summary>The store gacha sold for gold, or null.</summary>
		public GachaDetailInfo GetAppleGachaGoldDetail()
		{
			return FindAppleGacha(true);
		}

		private GachaDetailInfo FindAppleGacha(bool gold)
		{
			foreach (var info in appleGachaDetails.Values)
			{
				if (info != null && info.Gacha.isGold == gold)
				{
					return info;
				}
			}
			return null;
		}

		/// <summary>
		/// A gacha is open when it is known and its purchase end date, if any, has not passed.
		/// </summary>
		public bool IsGachaOpen(int gachaId)
		{
			GachaDetailInfo info;
			if (!gachaDetails.TryGetValue(gachaId, out info) || info == null)
			{
				return false;
			}
			return info.purchase_end_date == null || DateTime.Now < info.purchase_end_date;
		}
	}
}
