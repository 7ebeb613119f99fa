using UnityEngine;

namespace WvWMenu
{
	/// <summary>
	/// 戦況ログのバーコンポーネント.
	/// </summary>
	public class RacentLogBar : DynamicSizeBar
	{
		/// <summary>
		/// メタ情報定義クラス.
		/// </summary>
		public class BarMetaData
		{
			/// <summary>
			/// メッセージ.
			/// </summary>
			public string message;
			/// <summary>
			/// constructor.
			/// </summary>
			public BarMetaData(){}
			/// <summary>
			/// constructor.
			/// </summary>
			/// <param name="message">メッセージ</param>
			public BarMetaData(string message){this.message = message;}
		}

		/// <summary>メッセージのラベル.</summary>
		[SerializeField] private UILabel m_message_label;
		/// <summary>メタデータ.</summary>
		private BarMetaData m_meta_data;
		/// <summary>高さ.</summary>
		private float m_height;

		/// <summary>
		/// constructor.
		/// </summary>
		public RacentLogBar()
		{
		}
		
		/// <summary>
		/// プロパティ：メタ情報.
		/// </summary>
		public override object MetaData
		{
			get
			{
				return m_meta_data;
			}
			set
			{
				m_meta_data = (BarMetaData)value;
				m_message_label.text = m_meta_data.message;
				// The height is the label's scaled text height plus 4 units of padding; for
				// example, 2 lines of 20 units at scale 1 give 44.
				m_height = m_message_label.relativeSize.y * m_message_label.transform.localScale.y + 4f;
			}
		}


		/// <summary>
		/// プロパティ：高さ.
		/// </summary>
		public override float height
		{
			get
			{
				return m_height;
			}
		}
	}
}
