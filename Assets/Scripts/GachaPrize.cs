/*
 * Reads one prize entry from a JSON object and sets each field only when its key is present. Text
 * fields get the ___and___ to & swap and are URL-unescaped, and the name and explanation also pass
 * through GachaWindowManager.EnterReplace.
 */
using UnityEngine;

public class GachaPrize
{
	public int product_id;
	public string product_name;
	public int game_id;
	public string category;
	public int icon_id;
	public string explain1;
	public int prize_id;
	public bool is_purchased;
	public int stack;
	public string product_type;
	public int rare;

	/// <summary>
	/// SetData does not read is_purchased or stack, so those keep whatever value they already had.
	/// </summary>
	public void SetData(JSONObject json){
		JSONObject jsonField;
		jsonField = json.GetField ("product_id");
		if (jsonField != null) {
			this.product_id = (int)jsonField.n;
		}
		jsonField = json.GetField ("product_name");
		if (jsonField != null) {
			this.product_name = GachaWindowManager.EnterReplace(System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&")));
		}
		jsonField = json.GetField ("game_id");
		if (jsonField != null) {
			// game_id may arrive as a JSON number or a string. With no string, the numeric value
			// is used. Otherwise TryParse runs, which stores 0 for input such as "abc" instead of
			// throwing.
			if (jsonField.str == null) {
				this.game_id = (int)jsonField.n;
			} else {
				int.TryParse(jsonField.str, out game_id);
			}
		}
		jsonField = json.GetField ("category");
		if (jsonField != null) {
			this.category = System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&"));
		}
		jsonField = json.GetField ("icon_id");
		if (jsonField != null) {
			this.icon_id = (int)jsonField.n;
		}
		jsonField = json.GetField ("explain1");
		if (jsonField != null) {
			this.explain1 = GachaWindowManager.EnterReplace(System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&")));
		}
		jsonField = json.GetField ("prize_id");
		if (jsonField != null) {
			this.prize_id = (int)jsonField.n;
		}
		jsonField = json.GetField("product_type");
		if (jsonField != null) {
			// product_type is stored as sent, without the decoding applied to the other text
			// fields.
			this.product_type = jsonField.str;
		}
		//レア度
		jsonField = json.GetField("rare");
		if (jsonField != null) {
			this.rare = (int)jsonField.n;
		}
	}
}
