/*
 * Shows one material line of a recipe. Setting MetaData formats the item name with the required
 * count and shows the delivered count. Both labels turn white when enough has been delivered and
 * red otherwise.
 */
using UnityEngine;

namespace MyRoom {
	public class RecipeMaterialBar : BarBase {
		[SerializeField] private UILabel m_material_label;
		[SerializeField] private UILabel m_deliver_count_label;

		private BarMetaData m_meta_data;

		public RecipeMaterialBar() {
		}

		public override object MetaData {
			get {
				return m_meta_data;
			}
			set {
				m_meta_data = (BarMetaData)value;

				var item = GlobalResources.GLOBAL_RESOURCES.itemData.find (m_meta_data.item_id);

				m_material_label.text =
					string.Format(
						StringTable.GetStringTable(StringTable.TableData.RECIPE_REQUEST),
						item.jpName,
						m_meta_data.need_count
					);

				m_deliver_count_label.text =
					m_meta_data.deliver_count.ToString();

				// For example, need 3 with 3 delivered is white, while need 3 with 2 delivered is
				// red.
				var color = m_meta_data.is_ok ? Color.white : Color.red;

				m_deliver_count_label.color = color;
				m_material_label.color = color;
			}
		}

		public class BarMetaData {
			public int item_id;
			public int need_count;
			public int deliver_count;

			public BarMetaData() {
			}

			/// <summary>
			/// item_amount is stored as need_count.
			/// </summary>
			public BarMetaData(int item_id, int item_amount, int deliver_count) {
				this.item_id = item_id;
				this.need_count = item_amount;
				this.deliver_count = deliver_count;
			}

			/// <summary>
			/// True when the delivered count meets or exceeds the need, so a need of 0 is met by
			/// any non-negative delivery.
			/// </summary>
			public bool is_ok { get {
					return need_count <= deliver_count;
				}
			}
		}
	}
}
