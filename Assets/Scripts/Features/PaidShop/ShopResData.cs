using System.Collections.Generic;

namespace PaidShop
{
	/// <summary>
	/// Reply data of the shop web APIs: the shop data, the box gacha stock by gacha id and the
	/// area-limited gacha.
	/// </summary>
	public class ShopResData
	{
		/// <summary>Box gacha stock by gacha id; a gacha with no entry gives null.</summary>
		public class BoxGachaTable : Dictionary<int, ShopData.BoxGachaData>
		{
			public new ShopData.BoxGachaData this[int dId]
			{
				get
				{
					ShopData.BoxGachaData data;
					return TryGetValue(dId, out data) ? data : null;
				}
				set { base[dId] = value; }
			}
		}

		/// <summary>An area-limited gacha: whether one is open here and which gacha it is.</summary>
		public class TimeLimitInfo
		{
			public bool isOpen;
			public int dId;
			/// <summary>The shop's entry of the gacha, set once it is found.</summary>
			public GachaDetailInfo gachaDetailInfo;
			/// <summary>The shop's gacha list the entry was found in.</summary>
			public List<GachaDetailInfo> inGamePlay;
		}

		public ShopData shop;

		public BoxGachaTable gachaList = new BoxGachaTable();
	}
}
