using System;
using System.Collections.Generic;

namespace PaidShop
{
	/// <summary>
	/// ショップに表示するデータ用クラス
	/// </summary>
	public partial class ShopData
	{
		/// <summary>
		/// データリビジョン
		/// </summary>
		public string dataRevision;

		/// <summary>
		/// 画像リビジョン
		/// </summary>
		public string imageRevision;

		/// <summary>
		/// ガチャ情報リスト用
		/// </summary>
		public List<GachaDetailInfo> gachaList;

		public void UpdateByPurchaseEndDate( DateTime nowDateTime )
		{
			if( gachaList != null )
			{
				// A gacha counts as stopped from its end date onward, inclusive; entries with no
				// end date are always kept. Null gachaList is left as is.
				gachaList.RemoveAll( info => info.purchase_end_date != null && nowDateTime >= info.purchase_end_date );// 課金中止中のガチャを除外する
			}
		}
	}
}
