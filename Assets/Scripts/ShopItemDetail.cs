/// <summary>
/// Holds one shop product read from JSON by SetData, which sets a field only when its key is
/// present. Display text (name, explain1) is unescaped and passed through
/// GachaWindowManager.EnterReplace. category and sub_category are only unescaped, and product_type
/// is kept as sent. game_id accepts either a JSON number or a numeric string.
/// </summary>
public class ShopItemDetail{
	public ShopItemDetail () {
	}

	public int product_id;
	public string name;
	public int game_id;
	public int icon_id;
	public string category;
	public string sub_category;
	public string product_type;
	public string explain1;

	public bool campaign_flg;
	public bool recommend_flg;
	public bool popular_flg;
	public int coin;

	public void SetData(JSONObject json) {
		JSONObject jsonField;
		jsonField = json.GetField ("product_id");
		if (jsonField != null){
			this.product_id = (int)jsonField.n;
		}
		jsonField = json.GetField ("name");
		if (jsonField != null){
			this.name = GachaWindowManager.EnterReplace(System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&")));
		}
		jsonField = json.GetField ("game_id");
		if (jsonField != null){
			if (jsonField.str == null) {
				this.game_id = (int)jsonField.n;
			} else {
				// int.Parse turns "12" into 12. A non-numeric string throws FormatException and
				// ends SetData, so the later fields, icon_id through coin, stay unset.
				this.game_id = int.Parse(jsonField.str);
			}
		}
		jsonField = json.GetField ("icon_id");
		if (jsonField != null){
			this.icon_id = (int)jsonField.n;
		}
		jsonField = json.GetField ("category");
		if (jsonField != null){
			// The ___and___ marker becomes & before URL-unescaping, so "%41___and___B" becomes
			// "A&B".
			this.category = System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&"));
		}
		jsonField = json.GetField ("sub_category");
		if (jsonField != null){
			this.sub_category = System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&"));
		}
		jsonField = json.GetField ("product_type");
		if (jsonField != null) {
			this.product_type = jsonField.str;
		}
		jsonField = json.GetField ("explain1");
		if (jsonField != null){
			this.explain1 = GachaWindowManager.EnterReplace(System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&")));
		}
		// These flag keys end in _flg, unlike the _flag keys GachaInfo reads, so a _flag key in
		// the JSON is ignored here.
		jsonField = json.GetField ("campaign_flg");
		if (jsonField != null){
			this.campaign_flg = jsonField.b;
		}
		jsonField = json.GetField ("recommend_flg");
		if (jsonField != null){
			this.recommend_flg = jsonField.b;
		}
		jsonField = json.GetField ("popular_flg");
		if (jsonField != null){
			this.popular_flg = jsonField.b;
		}
		jsonField = json.GetField ("coin");
		if (jsonField != null){
			this.coin = (int)jsonField.n;
		}
	}
}
