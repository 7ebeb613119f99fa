/*
 * A highlightable list bar for one floor placement. Setting MetaData stores the placement and
 * shows the furniture name through the room-edit name format.
 */
using UnityEngine;
using GuildRoom;

namespace GuildRoomEdit {

	public class FloorFurniturePlacementBar : HighlightBarBase {

		public static readonly string kResourcePath = "Prefabs/Module/GuildRoom/FloorFurniturePlacementBar";

		public class BarMetaData {
			public FloorPlaceInfo place_info;
		}

		BarMetaData m_meta_data = null;

		[SerializeField] UILabel m_name_label;
		
		public override object MetaData {

			get {

				return m_meta_data;

			} set {

				m_meta_data = (BarMetaData)value;
				// The placement and its furniture must be non-null. Only a missing element is
				// tolerated, and it leaves the label unchanged.
				FurnitureElement element = m_meta_data.place_info.furniture.furniture_element;

				if(null != element) m_name_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.RoomEditFurnitureName), element.name);

			}

		}

	}

}
