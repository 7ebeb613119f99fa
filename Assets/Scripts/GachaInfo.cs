/*
 * Builds a gacha's listing data in one of two ways: by copying a GachaDetailInfo, or by reading a
 * JSON object in SetData. SetData sets each scalar only when its key is present. Text fields have
 * the ___and___ marker turned into & and are then URL-unescaped, and name and explain1 also go
 * through GachaWindowManager.EnterReplace. The gacha_set array is rebuilt from the JSON list and
 * ordered by stack, largest first.
 */
using UnityEngine;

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

	public GachaInfo()
	{
	}

	public GachaInfo(GachaDetailInfo det)
	{
		// Any exception ends the copy without a report and leaves the fields not yet assigned at
		// their defaults.
		try{
			this.gacha_id = det.gacha_id;
			this.name = det.name;
			this.category = det.category;
			this.new_flag = det.new_flag;
			this.campaign_flag = det.campaign_flag;
			this.recommend_flag = det.recommend_flag;
			this.popular_flag = det.popular_flag;
			// The icon id is not taken from det, so a copied gacha always starts with icon id 0.
			this.gacha_icon_id1 = 0;
			this.explain1 = det.explain1;
			this.gacha_ticket = det.gacha_ticket;
			this.coin = det.coin;
			this.free_remaining = det.free_remaining;
			this.category_no = det.category_no;
			// The array reference is assigned, not copied, so both objects share one GachaSet
			// array and a change through one shows in the other.
			this.gacha_set = det.gacha_set;
		}
		catch
		{
		}
	}

	public void SetData(JSONObject json){
		JSONObject jsonField = json.GetField ("gacha_id");
		if (jsonField != null) {
			this.gacha_id = (int)jsonField.n;
		}
		jsonField = json.GetField ("name");
		if (jsonField != null) {
			// The marker is replaced before percent-decoding, so "A%20___and___%20B" becomes
			// "A%20&%20B" and then "A & B".
			this.name = GachaWindowManager.EnterReplace (System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&")));
		}
		jsonField = json.GetField ("category");
		if (jsonField != null) {
			this.category = System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&"));
		}
		jsonField = json.GetField ("new_flag");
		if (jsonField != null) {
			this.new_flag = jsonField.b;
		}
		jsonField = json.GetField ("campaign_flag");
		if (jsonField != null) {
			this.campaign_flag = jsonField.b;
		}
		jsonField = json.GetField ("recommend_flag");
		if (jsonField != null) {
			this.recommend_flag = jsonField.b;
		}
		jsonField = json.GetField ("popular_flag");
		if (jsonField != null) {
			this.popular_flag = jsonField.b;
		}
		jsonField = json.GetField ("gacha_icon_id1");
		if (jsonField != null) {
			this.gacha_icon_id1 = (int)jsonField.n;
		}
		jsonField = json.GetField ("explain1");
		if (jsonField != null) {
			this.explain1 = GachaWindowManager.EnterReplace (System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&")));
		}
		jsonField = json.GetField("gacha_ticket");
		if (jsonField != null) {
			this.gacha_ticket = (int)jsonField.n;
		}
		jsonField = json.GetField ("coin");
		if (jsonField != null) {
			this.coin = (int)jsonField.n;
		}
		jsonField = json.GetField ("free_remaining");
		if (jsonField != null) {
			this.free_remaining = (int)jsonField.n;
		}
		JSONObject gachaSetField = json.GetField("gacha_set");
		if (gachaSetField != null) {
			// Builds an array the same length as the JSON list and fills each slot from the
			// matching element.
			int count = gachaSetField.list.Count;
			this.gacha_set = new GachaSet[count];
			for (int i = 0; i < count; i++) {
				JSONObject setJson = gachaSetField.list[i] as JSONObject;
				this.gacha_set[i] = new GachaSet();
				this.gacha_set[i].SetData(setJson);
			}
			// Arrays of zero or one set need no ordering and skip the sort.
			if(gacha_set.Length > 1) {
				// 確率の高い順にソートする
				System.Collections.Generic.List<GachaSet> list = new System.Collections.Generic.List<GachaSet>(gacha_set);
				// Subtracting set1.stack from set2.stack orders by stack descending, so stacks 1,
				// 10, 5 become 10, 5, 1. List.Sort is not stable, so sets with equal stack may
				// change order.
				list.Sort ((GachaSet set1, GachaSet set2) => set2.stack - set1.stack);
				gacha_set = list.ToArray();
			}
		}
		// SetData resets category_no to 0 whatever the JSON holds.
		this.category_no = 0;
	}
}
