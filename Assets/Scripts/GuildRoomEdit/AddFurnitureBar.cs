/*
 * A list bar that shows a furniture name and how many remain. Assigning MetaData stores the count,
 * shows it in the remaining-count format, and greys the name when none are left.
 */
using UnityEngine;

namespace GuildRoomEdit {

	public class AddFurnitureBar : BarBase {

		public static readonly string kResourcePath = "Prefabs/Module/GuildRoom/AddFurnitureBar";

		[SerializeField] UILabel m_name_label;
		
		[SerializeField] UILabel m_rest_amount_label;

		BarMetaData m_meta_data = null;

		public class BarMetaData {
			public int rest_amount;
		}

		public override object MetaData {

			get {

				return m_meta_data;

			} set {

				m_meta_data = (BarMetaData)value;
			
				// A count of zero or below greys the name.
				m_name_label.color = (0 < m_meta_data.rest_amount) ? Color.white : Color.gray;

				m_rest_amount_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.RemaininNum), m_meta_data.rest_amount);

			}

		}

		void Start() {

			m_name_label.text = StringTable.GetStringTable(StringTable.TableData.DaiguChair);
			
		}	

	}
}
