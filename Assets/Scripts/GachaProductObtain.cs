/*
 * Reads one obtained-product record from JSON and sets each field only when its key is present.
 * The product name is decoded the same way as other gacha text.
 */
using UnityEngine;

public class GachaProductObtain
{
	public string product_obtain_code;
	public int product_id;

	public string product_name;
	public int game_id;
	public int icon_id;
	public int rare;
	/// <summary>
	/// SetData fills neither addStatusInfos nor isReceivedAddStatus; they keep their prior values.
	/// </summary>
	public InventoryListResponsePacket.AdditionalStatus_New[] addStatusInfos;
	public bool isReceivedAddStatus;   //! option_add_statuses_id を処理済みならばtrue

	public void SetData(JSONObject json){
		JSONObject jsonField;

		jsonField = json.GetField("product_obtain_code");
		if (jsonField != null) {
			this.product_obtain_code = jsonField.str;
		}

		jsonField = json.GetField("product_id");
		if (jsonField != null) {
			this.product_id = (int)jsonField.n;
		}

		jsonField = json.GetField ("product_name");
		if (jsonField != null) {
			this.product_name = GachaWindowManager.EnterReplace(System.Uri.UnescapeDataString (jsonField.str.Replace ("___and___", "&")));
		}

		jsonField = json.GetField ("game_id");
		if (jsonField != null) {
			if (jsonField.str == null) {
				this.game_id = (int)jsonField.n;
			} else {
				// int.Parse turns "12" into 12 but throws FormatException on a non-numeric string,
				// which stops SetData before icon_id and rare are read.
				this.game_id = int.Parse(jsonField.str);
			}
		}

		jsonField = json.GetField("icon_id");
		if (jsonField != null)
		{
			this.icon_id = (int)jsonField.n;
		}
		jsonField = json.GetField ("rare");
		if (jsonField != null) {
			this.rare = (int)jsonField.n;
		}
	}
}
