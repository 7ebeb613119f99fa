using UnityEngine;
using UnityEngine.Events;

namespace PaidShop
{
	/// <summary>
	/// 画像情報を含むクラス
	/// </summary>
	public class PaidShopImageInfo
	{
		/// <summary>
		/// 読み込みが終了した際に呼ばれるイベントクラス
		/// </summary>
		public class FinishEvent : UnityEvent<UnityEngine.Texture2D>
		{
		}

		/// <summary>
		/// 画像の種類
		/// </summary>
		public enum ImageType
		{
			/// <summary>
			/// カテゴリ
			/// </summary>
			Category,

			/// <summary>
			/// バナー
			/// </summary>
			Banner,

			/// <summary>
			/// アイコン
			/// </summary>
			Icon,
			
		}

		/// <summary>
		/// One event per image, created with the object, so listeners can be added before the load
		/// ends.
		/// </summary>
		private FinishEvent _onLoadFinish = new FinishEvent();
		public FinishEvent onLoadFinish { get { return _onLoadFinish; } }

		/// <summary>
		/// 画像情報
		/// </summary>
		public Texture2D texture { get; set; }
		
		/// <summary>
		/// 画像アドレス
		/// </summary>
		public string path { get; set; }
		
		/// <summary>
		/// 画像の種類
		/// </summary>
		public ImageType type { get; set; }
		
		/// <summary>
		/// 参照カウント
		/// </summary>
		public int refCount { get; set; }
	}
}
