/*
 * Extends the furniture list window with a sort pull-down that offers a default order and a name
 * order. It also sets the keyboard/controller focus sequence for the window. Both sort choices
 * come from FurnitureBar's comparers, which place arranged furniture ahead of unarranged
 * furniture.
 */
namespace GuildRoom
{
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class FilterSortFurnitureListWindow : FurnitureListWindow {
	public static readonly string kResourcePath = Module.gwp<string>(3118936813u);

	[SerializeField]
	private UILabel m_sort_label;

	[SerializeField]
	private PullDownListButton m_sort_list_button;

	[SerializeField]
	private FilterSortBarList m_filter_sort_bar_list;

	protected override void Start() {
		base.Start();
		
		// Sets the window's local z position to -20 after the base start-up has run.
		this.transform.SetLocalPosZ(-20f);
		m_sort_label.text = StringTable.GetStringTable(StringTable.TableData.STR_TABLE_FURNICHER_LIST_SORT_LABEL);
		// The default order compares arranged state, then uid. The second entry compares arranged
		// state, then the item's hurigana text.
		m_filter_sort_bar_list.SortInit(new FilterSortBarList.SortInfo[]{
			new FilterSortBarList.SortInfo( StringTable.GetStringTable(StringTable.TableData.STR_TABLE_FURNICHER_LIST_SORT_DEFAULT_LABEL),    FurnitureBar.GetOrderSort ),
			new FilterSortBarList.SortInfo( StringTable.GetStringTable(StringTable.TableData.STR_TABLE_FURNICHER_LIST_SORT_NAME_A_TO_Z_LABEL), FurnitureBar.NameAZSort ),
		});
	}

	protected override GameObject[] GetFocusObjects()
	{
		List<GameObject> focus_objects = new List<GameObject>();

		// Focus moves through the filter pull-downs, the sort button's objects, the scroll panel,
		// the paging controls and the back button, then on to the status preview.
		focus_objects.AddRange(pull_down_focus_objects);
		focus_objects.AddRange(m_sort_list_button.GetFocusObjList().ToArray());
		focus_objects.AddRange(scroll_panel_focus_objects);
		focus_objects.AddRange(bar_page_control_focus_objects);
		focus_objects.Add(back_button);

		focus_objects.AddRange(status_preview_focus_objects);

		return focus_objects.ToArray();
	}
}

}
