/*
 * Shows one item-exchange category in a highlight bar: assigning MetaData casts the value to
 * BarMetaData and writes its name to the label, and BarMetaData reads the id and name from a
 * wrapped category element.
 */
namespace ItemExchange {
	public class CategoryBar : HighlightBarBase {
		
		// メンバ変数
		[UnityEngine.SerializeField]	private	UILabel		m_name_label;
		private BarMetaData m_meta_data;
		
		
		
		public override object MetaData {
			set {
				// The cast throws for any value that is not a BarMetaData.
				m_meta_data = (BarMetaData) value;
				m_name_label.text = m_meta_data.name;
			}
			get {
				return m_meta_data;
			}
		}
		
		public class BarMetaData {
			public BarMetaData() {
				
			}
			
			public BarMetaData(ItemExchangeCategoryElement element) {
				this.m_element = element;
			}
			
			public int category_id {
				get {
					return m_element.id;
				}
			}
			
			public string name {
				get {
					return m_element.category_name;
				}
			}
			
			// メンバ変数
			private ItemExchangeCategoryElement     m_element;
		}
	}
}
