/*
 * A lineup list bar for one exchange entry. BarMetaData pairs a lineup element with the held count
 * of its cost item. Assigning that data to MetaData fills the icon, the item names, and a
 * held-versus-needed count label. The cost labels turn white when the held count covers the need
 * and red otherwise.
 */
using UnityEngine;

namespace ItemExchange
{
	/////////////////////////////////////////////////////////////
	/// <summary>
	/// アイテム
	/// </summary>
	public class LineupBar : BarBase
	{
		public class BarMetaData
		{
			private ItemExchangeLineupElement m_element;
			private int m_cost_item_possession_count;

			/// <summary>
			/// With this constructor m_element stays null, so the element-backed properties and
			/// Exchangeable throw a NullReferenceException until an element is supplied.
			/// </summary>
			public BarMetaData()
            {
            }

            public BarMetaData(ItemExchangeLineupElement element, int cost_item_possession_count)
			{
				m_element = element;
				m_cost_item_possession_count = cost_item_possession_count;
			}

			public int item_exchange_id
			{
				get { return m_element.id; }
			}

			public int item_no
            {
				get { return m_element.item_id; }
            }

			public int cost_item_no
			{
				get { return m_element.cost_item_id; }
			}

			public int cost_item_need_count
			{
				get { return m_element.cost_item_count; }
			}

			public int cost_item_possession_count
			{
				set { m_cost_item_possession_count = value; }
				get { return m_cost_item_possession_count; }
			}

			/// <summary>
			/// Returns true when the required count is at most the held count. For example, needing
			/// 5 while holding 5 gives true, and holding 4 gives false.
			/// </summary>
			public bool Exchangeable()
			{
				return m_element.cost_item_count <= m_cost_item_possession_count;
			}
		};

		[SerializeField]
		private UISprite m_icon_sprite;
		[SerializeField]
		private UISprite m_icon_frame_sprite;
		[SerializeField]
		private UILabel m_item_name_label;
		[SerializeField]
		private UILabel m_cost_item_name_label;
		[SerializeField]
		private UILabel m_colon_label;
		[SerializeField]
		private UILabel m_cost_item_count_label;
		[SerializeField]
		private Transform itemIconRoot;

		private LineupBar.BarMetaData m_meta_data; //!< バーのメタデータ.
		private ItemIcon itemIcon;

		private void Awake ()
		{
			// The icon is created in Awake so it exists before the MetaData setter calls
			// SetItemInfo on it.
			itemIcon = ItemIcon.Create (itemIconRoot);
		}
		
		//! 初期化処理.
		private void Start()
		{
			m_colon_label.text = StringTable.GetStringTable((StringTable.TableData)5301);
		}

		/// <summary>
		/// 設定をセットする.
		/// </summary>
		public override object MetaData 
		{
			get{ return m_meta_data; }

			set
			{
				// Assigning any other type throws InvalidCastException. Assigning null fails at
				// the lookup below.
				m_meta_data = (LineupBar.BarMetaData)value;
    
				ItemElement exchange_item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_meta_data.item_no);
				itemIcon.SetItemInfo (exchange_item);
				m_item_name_label.text = exchange_item.jpName;


				ItemElement exchange_cost_item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_meta_data.cost_item_no);
				// If the cost item is unknown, its name label keeps whatever text it had before.
				if(exchange_cost_item != null)
				{
					m_cost_item_name_label.text = exchange_cost_item.jpName;
				}

				Color text_color;

				// The format receives the held count first and the needed count second.
				m_cost_item_count_label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)5302), m_meta_data.cost_item_possession_count, m_meta_data.cost_item_need_count);
				if (m_meta_data.Exchangeable())
				{
					text_color = Color.white;
				}
				else
				{
					text_color = Color.red;
				}

				m_cost_item_name_label.color = text_color;
				m_colon_label.color = text_color;
				m_cost_item_count_label.color = text_color;
			}
		}
	}
}
