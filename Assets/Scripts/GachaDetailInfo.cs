/*
 * Holds one gacha's catalogue details, filled from a server JSON object by SetData. Text fields
 * are unescaped and converted to newlines, purchase sets are ordered by descending stack, and
 * prizes are built through GachaPrize.SetData. GetSaleLimitDate turns the stored purchase end date
 * into whole days remaining. It counts either from the shop manager's start time or from a given
 * moment.
 */
using System;
using System.Collections.Generic;

public partial class GachaDetailInfo
{
	public int gacha_id;

	public string name;

	public string category;

	public bool new_flag;

	public bool campaign_flag;

	public bool recommend_flag;

	public bool popular_flag;

	public int gacha_icon_id2;

	public string explain1;

	public int free_remaining;

	public int gacha_ticket;

	public int coin;

	public GachaSet[] gacha_set;

	public List<GachaPrize> gacha_prize = new List<GachaPrize>();

	public int gacha_prize_count;

	public byte category_no;

	public DateTime? purchase_end_date;

	public bool box_flg;

	public string probability_url;

	/// <summary>
	/// Counts from AcShopManager.Inst.acShopStartTime rather than the device clock, so the shop's
	/// reference time must be set first.
	/// </summary>
	public int? GetSaleLimitDate()
	{
		return GetSaleLimitDate(AcShopManager.Inst.acShopStartTime);
	}

	/// <summary>
	/// Truncates the remaining TotalDays toward zero, so 2.9 days gives 2 and 0.4 days gives 0.
	/// Once the end has passed, TotalDays is negative and the result is null, the same as when
	/// there is no end date.
	/// </summary>
	public int? GetSaleLimitDate(DateTime nowDateTime)
	{
		int? result = null;
		if (purchase_end_date.HasValue)
		{
			TimeSpan timeSpan = purchase_end_date.Value - nowDateTime;
			result = ((timeSpan.TotalDays < 0.0) ? null : new int?((int)timeSpan.TotalDays));
		}
		return result;
	}

	/// <summary>
	/// Each key is copied only when present, so absent keys keep their earlier values. gacha_prize
	/// is appended to rather than replaced, so a second call adds to the prizes already held.
	/// </summary>
	public void SetData(JSONObject json)
	{
		JSONObject field = json.GetField("gacha_id");
		if ((object)field != null)
		{
			gacha_id = (int)field.n;
		}
		field = json.GetField("name");
		if ((object)field != null)
		{
			// Name replaces a literal "<br>" before percent-unescaping. Category and explain1
			// instead replace the still-escaped "%u003cbr%u003e" form.
			name = field.str.Replace("<br>", "\n");
			name = Uri.UnescapeDataString(name);
			name = GachaWindowManager.EnterReplace(name);
		}
		field = json.GetField("category");
		if ((object)field != null)
		{
			category = field.str.Replace("%u003cbr%u003e", "\n");
			category = Uri.UnescapeDataString(category);
		}
		field = json.GetField("new_flag");
		if ((object)field != null)
		{
			new_flag = field.b;
		}
		field = json.GetField("campaign_flag");
		if ((object)field != null)
		{
			campaign_flag = field.b;
		}
		field = json.GetField("recommend_flag");
		if ((object)field != null)
		{
			recommend_flag = field.b;
		}
		field = json.GetField("popular_flag");
		if ((object)field != null)
		{
			popular_flag = field.b;
		}
		field = json.GetField("gacha_icon_id2");
		if ((object)field != null)
		{
			gacha_icon_id2 = (int)field.n;
		}
		field = json.GetField("explain1");
		if ((object)field != null)
		{
			explain1 = field.str.Replace("%u003cbr%u003e", "\n");
			explain1 = Uri.UnescapeDataString(explain1);
			explain1 = GachaWindowManager.EnterReplace(explain1);
		}
		field = json.GetField("free_remaining");
		if ((object)field != null)
		{
			free_remaining = (int)field.n;
		}
		field = json.GetField("gacha_ticket");
		if ((object)field != null)
		{
			gacha_ticket = (int)field.n;
		}
		field = json.GetField("coin");
		if ((object)field != null)
		{
			coin = (int)field.n;
		}
		field = json.GetField("gacha_set");
		if ((object)field != null)
		{
			int count = field.list.Count;
			gacha_set = new GachaSet[count];
			int setIndex = 0;
			while (setIndex < count)
			{
				JSONObject setJson = field.list[setIndex] as JSONObject;
				gacha_set[setIndex] = new GachaSet();
				gacha_set[setIndex].SetData(setJson);
				setIndex++;
			}
			if (gacha_set.Length > 1)
			{
				List<GachaSet> list = new List<GachaSet>(gacha_set);
				// Comparer returns set2 minus set1, so the largest stack comes first; stacks 1 and
				// 10 become 10 then 1.
				list.Sort((GachaSet set1, GachaSet set2) => set2.stack - set1.stack);
				gacha_set = list.ToArray();
			}
		}
		field = json.GetField("gacha_prize_count");
		if ((object)field != null)
		{
			gacha_prize_count = (int)field.n;
		}
		field = json.GetField("gacha_prize");
		if ((object)field != null)
		{
			int count = field.list.Count;
			for (int i = 0; i < count; i++)
			{
				JSONObject prizeJson = field.list[i] as JSONObject;
				GachaPrize gachaPrize = new GachaPrize();
				gachaPrize.SetData(prizeJson);
				gacha_prize.Add(gachaPrize);
			}
		}
		// Unlike the other fields, this is reset to 0 on every call whatever the JSON holds.
		category_no = 0;
		field = json.GetField("purchase_end_date");
		if ((object)field != null && field.str != null && DateTime.TryParse(field.str, out var result))
		{
			// One day is added to the parsed value, so a date-only string becomes midnight at the
			// start of the following day. A missing or unparsable value clears the field to null.
			purchase_end_date = result.AddDays(1.0);
		}
		else
		{
			purchase_end_date = null;
		}
		field = json.GetField("box_flg");
		if ((object)field != null)
		{
			box_flg = field.b;
		}
		field = json.GetField("probability_url");
		if ((object)field != null)
		{
			probability_url = field.str;
		}
	}

	/// <summary>
	/// True when category equals either the localized furniture string from StringTable or the
	/// literal "furniture".
	/// </summary>
	public bool IsFurnitureCategory()
	{
		if (!(category == StringTable.GetStringTable(StringTable.TableData.STGACHA_FURNITURE)))
		{
			return category == "furniture";
		}
		return true;
	}
}
