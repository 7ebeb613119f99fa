using System;
using System.Collections.Generic;

namespace PaidShop
{
	public partial class ShopData
	{
		/// <summary>Sale period of a pack gacha.</summary>
		public class PackGachaData
		{
			public DateTime start;
			public DateTime end;
		}

		/// <summary>Stock of one prize of a box gacha: drawn so far out of max.</summary>
		public class BoxGachaPrize
		{
			public int count;
			public int max;
		}

		/// <summary>Stock of a box gacha, one entry per prize.</summary>
		public class BoxGachaData
		{
			public List<BoxGachaPrize> data = new List<BoxGachaPrize>();
		}

		/// <summary>The area-limited gacha shown now; null when none is open.</summary>
		[System.Xml.Serialization.XmlIgnore]
		public ShopResData.TimeLimitInfo timeLimitData;
	}
}
