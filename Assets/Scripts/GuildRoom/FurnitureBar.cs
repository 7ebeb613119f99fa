/*
 * Displays one furniture entry in a highlightable list: its name and an "e" label that is shown
 * only when the furniture is arranged and the flag allows it. Assigning MetaData redraws both. The
 * static methods supply the category filter and the two comparers used by the sort windows.
 */
namespace GuildRoom
{
using UnityEngine;

public class FurnitureBar : HighlightBarBase {
	[SerializeField]
	private UILabel m_name_label;
	[SerializeField]
	private UILabel m_e_label;

	/// <summary>
	/// Defaults to shown. Before any metadata is assigned, the setter uses only this flag.
	/// Afterwards it also needs is_arranged.
	/// </summary>
	private bool m_draw_e_mark = true;
	public bool draw_e_mark {
		set{ 
			m_draw_e_mark = value;
			if(m_meta_data != null) 
			{
				m_e_label.gameObject.SetActive(m_meta_data.is_arranged && m_draw_e_mark);
			}
			else
			{
				m_e_label.gameObject.SetActive(m_draw_e_mark);
			}
		}
	}

	private BarMetaData m_meta_data;

	public string name_label_text { get { return m_name_label.text; } }

	public override object MetaData {
		get{ return m_meta_data; }
		set{ 
			m_meta_data = (BarMetaData)value;
			FurnitureElement furniture_element = m_meta_data.furniture.furniture_element;
			
			string name = string.Empty;
			// An id of 0 is labelled as an empty slot.
			if( m_meta_data.furniture.id == 0 )
			{
				// 穴
				name = StringTable.GetStringTable( StringTable.TableData.STR_TABLE_FURNISHER_FRAME_HOLD );
			}
			else if(furniture_element != null)
			{
				// Pattern items with placement_category 1, 2 or 4 get a category-specific format
				// around their name. Any other category leaves the label empty.
				if( furniture_element.is_pattern )
				{
					byte placement_category = furniture_element.placement_category;
					if( placement_category == 1 )
					{
						name = string.Format( StringTable.GetStringTable( StringTable.TableData.STR_TABLE_FURNISHER_FRAME_PLACEMENT_CATEGORY ), furniture_element.name );
					}
					else if( placement_category == 2 )
					{
						name = string.Format( StringTable.GetStringTable( StringTable.TableData.STR_TABLE_FURNISHER_FRAME_CLARITYFILE_NAME ), furniture_element.name );
					}
					else if( placement_category == 4 )
					{
						name = string.Format( StringTable.GetStringTable( StringTable.TableData.STR_TABLE_FURNISHER_FRAME_PATTERN_NAME ), furniture_element.name );
					}
				}
				else
				{
					name = furniture_element.name;
				}
			}
			m_name_label.text = name;

			m_e_label.gameObject.SetActive(m_meta_data.is_arranged && m_draw_e_mark);
		}
	}

	public static readonly string kResourcePath = Module.gwm<string>(3210259266u);

	public class BarMetaData {
		public Furniture furniture;
		public bool is_arranged;
	}

	public static bool CategoryFilter(object obj, byte category) {
		BarMetaData data = (BarMetaData)obj;
		FurnitureElement furniture_element = data.furniture.furniture_element;
		if(furniture_element == null) return false;
		// Category works as a bit mask. For example, a placement_category of 6 with a category of
		// 2 gives 6&2 = 2, so it passes, while a category of 1 gives 0, so it fails.
		return (furniture_element.placement_category&category) > 0;
	}

	public static int GetOrderSort(object object1, object object2) {
		BarMetaData data1 = (BarMetaData)object1;
		BarMetaData data2 = (BarMetaData)object2;

		// Arranged entries sort before unarranged ones. When both have the same state, uid
		// decides, so uid 10 against uid 7 returns 3 and the uid 7 entry comes first.
		if(data1.is_arranged)
		{
			if(!data2.is_arranged) return -1;
		}
		else if(data2.is_arranged) return 1;

		return (int)(data1.furniture.uid - data2.furniture.uid);
	}

	public static int NameAZSort(object object1, object object2) {
		BarMetaData data1 = (BarMetaData)object1;
		BarMetaData data2 = (BarMetaData)object2;

		if(data1.is_arranged)
		{
			if(!data2.is_arranged) return -1;
		}
		else if(data2.is_arranged) return 1;

		ItemElement item1 = data1.furniture.item_element;
		ItemElement item2 = data2.furniture.item_element;

		// If either item element is null, the pair compares as equal.
		if(item1 == null) return 0;
		if(item2 == null) return 0;
		return string.CompareOrdinal(item1.hurigana, item2.hurigana);
	}
}

}
