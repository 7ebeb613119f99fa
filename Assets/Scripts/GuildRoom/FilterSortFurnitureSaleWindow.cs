/*
 * Extends the furniture sale window with the same two sort choices used by the list window. It
 * sets the sort label in Awake and the sort options in Start, each after the base class's matching
 * step. It also defines the order in which controls take focus.
 */
namespace GuildRoom
{
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class FilterSortFurnitureSaleWindow : FurnitureSaleWindow {
	public static readonly string kResourcePath = Module.gwm<string>(973406606u);

	[SerializeField]
	private UILabel m_sort_label;

	[SerializeField]
	private PullDownListButton m_sort_list_button;

	[SerializeField]
	private FilterSortBarList m_filter_sort_bar_list;

	protected override void Awake()
	{
		base.Awake();
		
		// The label is set in Awake, so it is already filled before any Start call, including the
		// base class's.
		m_sort_label.text = StringTable.GetStringTable(StringTable.TableData.STR_TABLE_FURNICHER_LIST_SORT_LABEL);
	}

	protected override void Start() {
		base.Start();

		// These are the same two comparer choices as the list window: arranged furniture first,
		// then by uid or by hurigana.
		m_filter_sort_bar_list.SortInit(new FilterSortBarList.SortInfo[]{
			new FilterSortBarList.SortInfo( StringTable.GetStringTable(StringTable.TableData.STR_TABLE_FURNICHER_LIST_SORT_DEFAULT_LABEL),    FurnitureBar.GetOrderSort ),
			new FilterSortBarList.SortInfo( StringTable.GetStringTable(StringTable.TableData.STR_TABLE_FURNICHER_LIST_SORT_NAME_A_TO_Z_LABEL), FurnitureBar.NameAZSort ),
		});
	}

	protected override GameObject[] GetFocusObjects()
	{
		// Focus starts on the possession list and paging, then the back button and the sale list.
		// It moves on to the sale button and check box, and ends with the filter buttons and the
		// sort pull-down.
		List<GameObject> focus_objects = new List<GameObject>(possession_list_focus_objects);
		focus_objects.AddRange(bar_page_control_focus_objects);

		focus_objects.Add(back_button);
		focus_objects.AddRange(sale_list_focus_objects);
		focus_objects.Add(sale_button);
		focus_objects.Add(check_box);
		focus_objects.AddRange(filter_button_focus_objects);
		focus_objects.AddRange(m_sort_list_button.GetFocusObjList().ToArray());

		return focus_objects.ToArray();
	}
}

}
