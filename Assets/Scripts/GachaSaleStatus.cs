/*
 * Holds a gacha's live purchase state parsed from server JSON: availability, the end date, sets,
 * price, payment options, free draws and prize box numbers. SetData reads each key only when
 * present and stores the purchase end date one day after the parsed value. Prize entries are
 * flattened into integer arrays of box numbers, with remaining stock kept alongside.
 */
using System;
using System.Collections.Generic;

public class GachaSaleStatus
{
	public int gacha_id;

	public bool is_purchase_available;

	public DateTime? purchase_end_date;

	public GachaSet[] gacha_set;

	public int set_id;

	public int price;

	public int price_gacha_point;

	public bool is_coin_available;

	public bool is_ticket_available;

	public int[] acquired_gacha_prize;

	public int[] gacha_prize;

	public int[] gacha_prize_stock;

	public int free_remaining;

	public void SetData(JSONObject json)
	{
		JSONObject field = json.GetField("gacha_id");
		if ((object)field != null)
		{
			gacha_id = (int)field.n;
		}
		field = json.GetField("is_purchase_available");
		if ((object)field != null)
		{
			is_purchase_available = field.b;
		}
		field = json.GetField("purchase_end_date");
		// A missing, null-string or unparsable date gives null; otherwise one day is added,
		// matching GachaDetailInfo.
		if ((object)field != null && field.str != null)
		{
			if (DateTime.TryParse(field.str, out var result))
			{
				purchase_end_date = result.AddDays(1.0);
			}
			else
			{
				purchase_end_date = null;
			}
		}
		else
		{
			purchase_end_date = null;
		}
		field = json.GetField("gacha_set");
		if ((object)field != null)
		{
			int count = field.list.Count;
			gacha_set = new GachaSet[count];
			int index = 0;
			while (index < count)
			{
				JSONObject setJson = field.list[index] as JSONObject;
				gacha_set[index] = new GachaSet();
				gacha_set[index].SetData(setJson);
				index++;
			}
			// Always re-sorted by descending stack, even for zero or one set.
			List<GachaSet> sortedSets = new List<GachaSet>(gacha_set);
			sortedSets.Sort((GachaSet set1, GachaSet set2) => set2.stack - set1.stack);
			gacha_set = sortedSets.ToArray();
		}
		field = json.GetField("set_id");
		if ((object)field != null)
		{
			set_id = (int)field.n;
		}
		field = json.GetField("price");
		if ((object)field != null)
		{
			price = (int)field.n;
		}
		field = json.GetField("price_gacha_point");
		if ((object)field != null)
		{
			price_gacha_point = (int)field.n;
		}
		field = json.GetField("is_coin_available");
		if ((object)field != null)
		{
			is_coin_available = field.b;
		}
		field = json.GetField("is_ticket_available");
		if ((object)field != null)
		{
			is_ticket_available = field.b;
		}
		field = json.GetField("acquired_gacha_prize");
		// An empty list is skipped, so the array keeps its earlier value, null if never set. An
		// entry without box_no leaves its slot at 0.
		if ((object)field != null && field.list.Count != 0)
		{
			int count = field.list.Count;
			acquired_gacha_prize = new int[count];
			int index = 0;
			while (index < count)
			{
				JSONObject prizeJson = field.list[index] as JSONObject;
				JSONObject boxNoField = prizeJson.GetField("box_no");
				if ((object)boxNoField != null)
				{
					acquired_gacha_prize[index] = (int)boxNoField.n;
				}
				index++;
			}
		}
		field = json.GetField("gacha_prize");
		// gacha_prize and gacha_prize_stock are parallel: index i gives the box number and its
		// remaining count.
		if ((object)field != null && field.list.Count != 0)
		{
			int count = field.list.Count;
			gacha_prize = new int[count];
			gacha_prize_stock = new int[count];
			int index = 0;
			while (index < count)
			{
				JSONObject prizeJson = field.list[index] as JSONObject;
				JSONObject prizeField = prizeJson.GetField("box_no");
				if ((object)prizeField != null)
				{
					gacha_prize[index] = (int)prizeField.n;
				}
				prizeField = prizeJson.GetField("remaining");
				if ((object)prizeField != null)
				{
					gacha_prize_stock[index] = (int)prizeField.n;
				}
				index++;
			}
		}
		field = json.GetField("free_remaining");
		if ((object)field != null)
		{
			free_remaining = (int)field.n;
		}
	}
}
