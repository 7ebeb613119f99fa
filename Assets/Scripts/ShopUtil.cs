using UnityEngine;


/// <summary>
/// ショップ用のUtil
/// </summary>
public static class ShopUtil
{
	/// <summary>
	/// 変換率併用での総買取金額を計算する.
	/// </summary>
	/// <returns> 変換率併用での総買取金額 </returns>
	/// <param name="styleBonusRate"> 武勲による変換率. </param>
	/// <param name="sellPrice"> 基本買取金額. </param>
	/// <param name="amount"> 買取数. </param>
	public static int CalcUsingStyleSellPrice( float styleBonusRate, int sellPrice, int amount )
	{
		// The bonus is rounded up per unit before multiplying by amount, e.g. price 100, rate
		// 0.15, amount 3 gives (100 + 15) * 3 = 345.
		int bonus = (int)decimal.Ceiling( (decimal)sellPrice * (decimal)styleBonusRate );	// 変換分を加算
		int result = sellPrice + bonus;

		// The int product can overflow for large prices or amounts.
		return ( result * amount );
	}
	
	/// <summary>
	/// 必要なギルドポインの表示追加.
	/// 既に表示済みの場合は値の表示のみ更新する.
	/// </summary>
	/// <param name="_root"> お知らせを表示するRoot </param>
	/// <param name="_atlas"> フレームのAtlas </param>
	/// <param name="_frame_pos"> スプライトの表示位置 </param>
	/// <param name="_frame_scale"> スプライトの大きさ </param>
	/// <param name="_label_prefab"> ラベルのPrefab </param>
	/// <param name="_lbl_title_msg"> 説明を表示するラベル </param>
	/// <param name="_lbl_title_pos"> 説明を表示するラベルの表示位置 </param>
	/// <param name="_lbl_title_scale"> 説明を表示するラベルの大きさ </param>
	/// <param name="_lbl_num_msg"> ラベルに表示する値 </param>
	/// <param name="_lbl_num_pos"> ラベルに表示する値の表示位置 </param>
	/// <param name="_lbl_num_scale"> ラベルに表示する値の大きさ </param>
	public static void AddGuildPointUI( GameObject _root, UIAtlas _atlas, Vector3 _frame_pos, Vector3 _frame_scale, 
	                                  GameObject _label_prefab, string _lbl_title_msg, Vector3 _lbl_title_pos, Vector3 _lbl_title_scale, 
	                                  string _lbl_num_msg, Vector3 _lbl_num_pos, Vector3 _lbl_num_scale ) 
	{
		// The number label's name is the marker that the display already exists, so it must match
		// the name set below; the frame and title are not checked or updated on later calls.
		Transform lbl_num_trans = _root.transform.Find( "LblManorNeedGuildPointNum" );

		if( lbl_num_trans != null ) {
			lbl_num_trans.GetComponent<UILabel>().text = _lbl_num_msg;
			return;
		}

		UISlicedSprite exchange = UIUtil.CreateUIFilledSprite( _atlas, "a_amount0", _root, "GuildPointExchangeTargetPs" );
		exchange.transform.localPosition = _frame_pos;
		exchange.transform.localScale = _frame_scale;
		exchange.enabled = true;
		exchange.gameObject.layer = _root.layer;
		
		GameObject lbl = NGUITools.AddChild( _root, _label_prefab );
		UILabel lblComp = lbl.GetComponent<UILabel>();
		lblComp.text = _lbl_title_msg;
		lblComp.pivot = UIWidget.Pivot.Left;
		lbl.name = "LblManorNeedGuildPoint";
		lbl.transform.localPosition = _lbl_title_pos;
		lbl.transform.localScale = _lbl_title_scale;
		lbl.SetActive (true);
		
		// The second label is instantiated from the title label just built, so it inherits that
		// label's settings unless overwritten below; text, pivot, name, position and scale are all
		// reset here.
		lbl = NGUITools.AddChild( _root, lbl );
		lblComp = lbl.GetComponent<UILabel>();
		lblComp.text = _lbl_num_msg;
		lblComp.pivot = UIWidget.Pivot.Right;
		lbl.name = "LblManorNeedGuildPointNum";
		lbl.transform.localPosition = _lbl_num_pos;
		lbl.transform.localScale = _lbl_num_scale;
		lbl.SetActive (true);
	}
}
