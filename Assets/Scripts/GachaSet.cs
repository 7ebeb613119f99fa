/*
 * Holds one purchase option of a gacha, read from JSON by SetData. Fields whose keys are missing
 * keep their previous values.
 */
using UnityEngine;

public class GachaSet
{
	public int set_id;
	public int price;
	public int price_gacha_point;
	public int stack;
	public bool is_purchase_available;
	public bool is_coin_available;
	public bool is_ticket_available;

	public void SetData(JSONObject json){
		JSONObject jsonField = json.GetField("set_id");
		if (jsonField != null) {
			this.set_id = (int)jsonField.n;
		}
		jsonField = json.GetField ("price");
		if (jsonField != null) {
			this.price = (int)jsonField.n;
		}
		jsonField = json.GetField ("price_gacha_point");
		if (jsonField != null) {
			this.price_gacha_point = (int)jsonField.n;
		}
		jsonField = json.GetField ("stack");
		if (jsonField != null) {
			// GachaInfo.SetData orders a gacha's sets by this value, largest first. The int cast
			// drops any fraction, so 2.9 becomes 2.
			this.stack = (int)jsonField.n;
		}
		jsonField = json.GetField("is_purchase_available");
		if (jsonField != null) {
			this.is_purchase_available = jsonField.b;
		}
		jsonField = json.GetField("is_coin_available");
		if (jsonField != null) {
			this.is_coin_available = jsonField.b;
		}
		jsonField = json.GetField("is_ticket_available");
		if (jsonField != null) {
			this.is_ticket_available = jsonField.b;
		}
	}
}
