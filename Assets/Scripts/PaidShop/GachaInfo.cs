/*
 * Parses one gacha list entry from a server JSON object into public fields. Text is URL-decoded
 * with '+' read as a space, and line breaks are normalized. Purchase sets are ordered by stack
 * size, largest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PaidShop
{
	public class GachaInfo
	{
		public int gacha_id;
		public string name;
		public string category;
		public bool new_flag;
		public bool campaign_flag;
		public bool recommend_flag;
		public bool popular_flag;
		public int gacha_icon_id1;
		public string explain1;
		public int gacha_ticket;
		public int coin;
		public GachaSet[] gacha_set;
		public int free_remaining;
		public byte category_no;

		/// 臨時実装用
		public void SetData(JSONObject json)
		{
			// Keys absent from the JSON leave the field's previous value.
			var data = json.GetField("gacha_id");
			if (data != null)
			{
				gacha_id = (int)data.n;
			}

			data = json.GetField("name");
			if (data != null)
			{
				name = System.Uri.UnescapeDataString(data.str.Replace("+", "%20"));
				name = GachaWindowManager.EnterReplace(name);
			}

			data = json.GetField("category");
			if (data != null)
			{
				category = System.Uri.UnescapeDataString(data.str.Replace("+", "%20"));
			}

			data = json.GetField("new_flag");
			if (data != null)
			{
				new_flag = data.b;
			}

			data = json.GetField("campaign_flag");
			if (data != null)
			{
				campaign_flag = data.b;
			}

			data = json.GetField("recommend_flag");
			if (data != null)
			{
				recommend_flag = data.b;
			}

			data = json.GetField("popular_flag");
			if (data != null)
			{
				popular_flag = data.b;
			}

			data = json.GetField("gacha_icon_id1");
			if (data != null)
			{
				gacha_icon_id1 = (int)data.n;
			}

			data = json.GetField("explain1");
			if (data != null)
			{
				explain1 = System.Uri.UnescapeDataString(data.str.Replace("+", "%20"));
				explain1 = GachaWindowManager.EnterReplace(explain1);
			}

			data = json.GetField("gacha_ticket");
			if (data != null)
			{
				gacha_ticket = (int)data.n;
			}

			data = json.GetField("coin");
			if (data != null)
			{
				coin = (int)data.n;
			}

			data = json.GetField("gacha_set");
			if (data != null)
			{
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

				// Descending by stack, so for stacks 1 and 10 the 10 set comes first. The sort is
				// skipped for zero or one entry.
				if (gacha_set.Length > 1)
				{
					var sortedGachaSets = new List<GachaSet>(gacha_set);
					sortedGachaSets.Sort((set1, set2) =>
					{
						return set2.stack - set1.stack;
					});

					gacha_set = sortedGachaSets.ToArray();
				}
			}

			data = json.GetField("free_remaining");
			if (data != null)
			{
				free_remaining = (int)data.n;
			}

			// Reset to 0 on every call whatever the JSON holds, since no key feeds it.
			category_no = 0;
		}
	}
}
