/*
 * Reads two page-related counts from a JSON object. Each count is set only when its key is
 * present; otherwise it keeps its previous value, which is zero on a new object.
 */
using UnityEngine;

public class GachaAllCount
{
	public int gacha_number; //! ガチャページ数
	public int page_number;  //! 1ページに表示するガチャ数

	public void SetData(JSONObject json){
		JSONObject jsonField;
		jsonField = json.GetField ("gacha_number");
		if (jsonField != null) {
			this.gacha_number = (int)jsonField.n;
		}
		//! page_number
		jsonField = json.GetField ("page_number");
		if (jsonField != null) {
			this.page_number = (int)jsonField.n;
		}
	}
}
