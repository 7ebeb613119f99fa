/*
 * Shows one purchasable room type in a highlightable list. Setting MetaData looks the type up by
 * id, fills the name and unlock-level labels, marks the level when the housing level is short, and
 * shows the purchased tag only for owned types.
 */
using UnityEngine;

namespace MyRoom {
	public class PurchaseRoomBar : HighlightBarBase {
		[SerializeField] private UILabel m_name_label;
		[SerializeField] private UILabel m_housing_level_label;
		[SerializeField] private UILabel m_purchased_label;

		private BarMetaData m_meta_data;

		public PurchaseRoomBar() {
		}

		void Start() {
			m_purchased_label.text = StringTable.GetStringTable( StringTable.TableData.PURCHASED );
		}

		public override object MetaData {
			get {
				return m_meta_data;
			}
			set {
				m_meta_data = (BarMetaData)value;

				// When no type matches the id, the name label keeps its previous text.
				var element = GlobalResources.GLOBAL_RESOURCES.myRoomTypeData.Find(m_meta_data.id);
				if (element != null) {
					m_name_label.text = element.type_name;
				}

				var level = element.cost_level.ToString();

				// A short housing level wraps the level text in an extra format string before it
				// goes into UNLOCK_COST_CONDITION.
				if (m_meta_data.is_housing_level_not_enough) {
					level = string.Format(
						Module.gwm<string>(2493482045u),
						level
					);
				}

				m_housing_level_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.UNLOCK_COST_CONDITION), level);

				m_purchased_label.gameObject.SetActive(m_meta_data.is_purchased);
			}
		}

		/// <summary>
		/// Per-row input assigned through MetaData; id is the key into myRoomTypeData.
		/// </summary>
		public class BarMetaData {
			public int id;
			public bool is_housing_level_not_enough;
			public bool is_purchased;

			public BarMetaData() {
			}

			public BarMetaData(int id, bool is_housing_level_not_enough, bool is_purchased) {
				this.id = id;
				this.is_housing_level_not_enough = is_housing_level_not_enough;
				this.is_purchased = is_purchased;
			}
		}
	}
}
