/*
 * Holds the details of one gacha and fills them from one of two sources: a server JSON object or
 * an in-game master pack. The JSON overload URL-decodes text, normalizes line breaks and orders
 * purchase sets by stack size, largest first. The master overload builds the same shape from
 * master data, keeps the pack in inGameGachaElement, and leaves gacha_prize null. Both overloads
 * write straight into the public fields. Whichever SetData runs last decides the values of the
 * fields it writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaidShop
{
	public partial class GachaDetailInfo
	{
		public int gacha_id;
		public string name;
		public int category;
		public string sub_category;
		public string sub_category_img_url;
		public string sub_category_explain;
		public int sub_category_view_num;
		public bool pickup_flg;
		public string explain1;
		public int free_remaining;
		public GachaSet[] gacha_set;
		public GachaPrize[] gacha_prize;
		public int gacha_prize_count;
		public DateTime? purchase_end_date;
		public DateTime? sale_limit_date;
		public bool box_flg;
		public string probability_url;
		public string ribbon_img_url;
		public string icon_img_url;
		public string banner_img_url;
		public bool switch_prices;

		/// <summary>
		/// 実態付きのアイテム情報
		/// </summary>
		public PaidShopGameGachaElementPack inGameGachaElement { get; private set; }

		/// <summary>
		/// Plain cast of the raw int with no range check, so an unknown category becomes an unnamed
		/// enum value.
		/// </summary>
		public GachaCategory category_id { get { return (GachaCategory)category; } }

		public bool isRareExist
		{
			get
			{
				// True only when the prize list is loaded and at least one entry has rare 1 or 2,
				// so it is always false after the master-pack SetData.
				return gacha_prize != null
					&& Array.Find(gacha_prize, (prize) => prize.rare == 1 || prize.rare == 2) != null;
			}
		}

		/// 臨時実装用
		public void SetData(JSONObject json)
		{
			// Each key is read only if present, and absent keys leave the field's previous value,
			// so reusing an instance can mix old and new data.
			JSONObject data;

			data = json.GetField("gacha_id");
			if (data != null)
			{
				gacha_id = (int)data.n;
			}

			data = json.GetField("name");
			if (data != null)
			{
				// '+' becomes "%20" before unescaping because UnescapeDataString leaves '+' as is;
				// for example "Big+Sale%21" becomes "Big Sale!".
				name = System.Uri.UnescapeDataString(data.str.Replace("+", "%20"));
				name = PaidShopUtil.EnterReplace(name);
			}

			data = json.GetField("category");
			if (data != null)
			{
				category = (int)data.n;
			}

			data = json.GetField("sub_category");
			if (data != null)
			{
				sub_category = System.Uri.UnescapeDataString(data.str.Replace("+", "%20"));
			}

			data = json.GetField("sub_category_img_url");
			if (data != null)
			{
				sub_category_img_url = System.Uri.UnescapeDataString(data.str.Replace("+", "%20"));
			}

			data = json.GetField("sub_category_explain");
			if (data != null)
			{
				sub_category_explain = System.Uri.UnescapeDataString(data.str.Replace("+", "%20"));
			}

			data = json.GetField("sub_category_view_num");
			if (data != null)
			{
				sub_category_view_num = (int)data.n;
			}

			data = json.GetField("pickup_flg");
			if (data != null)
			{
				pickup_flg = data.b;
			}

			data = json.GetField("explain1");
			if (data != null)
			{
				explain1 = System.Uri.UnescapeDataString(data.str.Replace("+", "%20"));
				explain1 = PaidShopUtil.EnterReplace(explain1);
			}

			data = json.GetField("free_remaining");
			if (data != null)
			{
				free_remaining = (int)data.n;
			}

			data = json.GetField("gacha_set");
			if (data != null)
			{
				// Builds one GachaSet per list element, and each parses its own JSON object.
				var array = data.list;
				var count = array.Count;
				gacha_set = new GachaSet[count];

				var index = 0;
				while (index < count)
				{
					var obj = array[index] as JSONObject;
					gacha_set[index] = new GachaSet();
					gacha_set[index].SetData(obj);

					index++;
				}

				if (gacha_set.Length > 1)
				{
					var sortedGachaSets = new List<GachaSet>(gacha_set);
					// The comparator set2.stack - set1.stack sorts stack sizes in descending
					// order, so stacks 1 and 10 come out as 10, 1.
					sortedGachaSets.Sort((set1, set2) =>
					{
						return set2.stack - set1.stack;
					});

					gacha_set = sortedGachaSets.ToArray();
				}
			}

			data = json.GetField("gacha_prize");
			if (data != null)
			{
				var array2 = data.list;
				var count2 = array2.Count;
				gacha_prize = new GachaPrize[count2];

				var index = 0;
				while (index < count2)
				{
					var obj = array2[index] as JSONObject;
					gacha_prize[index] = new GachaPrize();
					gacha_prize[index].SetData(obj);

					index++;
				}
			}

			data = json.GetField("gacha_prize_count");
			if (data != null)
			{
				gacha_prize_count = (int)data.n;
			}

			data = json.GetField("purchase_end_date");
			if (data != null)
			{
				// Reset first so that an unparseable string clears any earlier date rather than
				// keeping it.
				purchase_end_date = null;

				var raw = data.str;
				DateTime dateTime;
				if (DateTime.TryParse(raw, out dateTime))
				{
					// Adds 23h59m to the parsed value, so a date-only string, which parses as
					// midnight, becomes 23:59 of that same day.
					purchase_end_date = dateTime.AddHours(23).AddMinutes(59);
				}
			}

			data = json.GetField("sale_limit_date");
			if (data != null)
			{
				sale_limit_date = null;

				var raw = data.str;
				DateTime dateTime;
				// Only the exact "yyyy/MM/dd HH:mm:ss" form is accepted, and any other text leaves
				// the field null; the null provider means the current culture is used.
				if (DateTime.TryParseExact(raw, "yyyy/MM/dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out dateTime))
				{
					sale_limit_date = PaidShopUtil.GetDispTime(dateTime);
				}
			}

			data = json.GetField("box_flg");
			if (data != null)
			{
				box_flg = data.b;
			}

			data = json.GetField("probability_url");
			if (data != null)
			{
				probability_url = data.str;
			}

			data = json.GetField("ribbon_img_url");
			if (data != null)
			{
				ribbon_img_url = data.str;
			}

			data = json.GetField("icon_img_url");
			if (data != null)
			{
				icon_img_url = data.str;
			}

			data = json.GetField("banner_img_url");
			if (data != null)
			{
				banner_img_url = data.str;
			}

			data = json.GetField("switch_prices");
			if (data != null)
			{
				// The flag arrives as a number, and only exactly 1 counts as true.
				switch_prices = data.n == 1;
			}
		}

		/// <summary>
		/// Clears the sub-category fields and pickup flag, since master data has no source for
		/// them.
		/// </summary>
		public void SetData(PaidShopGameGachaElementPack master)
		{
			inGameGachaElement = master;

			gacha_id = master.gachaElement.id;
			// Master text uses "#n" for a line break and the description uses "<br>", and both
			// become "\n".
			name = master.gachaElement.name.Replace("#n", "\n");

			sub_category = string.Empty;
			sub_category_img_url = string.Empty;
			sub_category_explain = string.Empty;
			sub_category_view_num = 0;
			pickup_flg = false;

			explain1 = master.paidShopElement.description.Replace("<br>", "\n");

			// 1 or 10指定
			var set1 = new GachaSet();
			set1.price = master.gachaElement.cost_amount;
			set1.stack = 1;
			set1.is_purchase_available = true;

			// When set_count is positive, the bulk set is listed first, matching the descending
			// order of the JSON path. A bulk price of exactly 1 drops the single set, leaving only
			// the bulk set.
			if (0 < master.gachaElement.set_count)
			{
				var set10 = new GachaSet();
				set10.price = master.gachaElement.set_cost_amount;
				set10.stack = master.gachaElement.set_count;
				set10.is_purchase_available = true;

				if (set10.price != 1)
				{
					gacha_set = new[] { set10, set1 };
				}
				else
				{
					gacha_set = new[] { set10 };
				}
			}
			else
			{
				gacha_set = new[] { set1 };
			}

			gacha_prize = null;

			box_flg = false;
			probability_url = master.paidShopElement.probabilityUrl;
			ribbon_img_url = master.paidShopElement.ribbonImage;
			icon_img_url = master.paidShopElement.iconImage;
			banner_img_url = master.paidShopElement.detailImage;
			switch_prices = false;
		}
	}
}
