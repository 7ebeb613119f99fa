/*
 * Builds one bar per offered bag into the scroll panel and m_BarList, then, after layout and
 * focus, selects the bar whose unique number matches the passed-in selection, else the first bar;
 * with no bags nothing is selected.
 */
using System;
using UnityEngine;

/// <summary>
/// Filling the window made by Create: one bar per offered bag, the passed-in selection picked first.
/// </summary>
public partial class ElementGranrItemSelectWindow
{
	private void Init(Action<InventoryListResponsePacket.Bag?> res,
		InventoryListResponsePacket.Bag[] in_items, InventoryListResponsePacket.Bag? in_selectItem)
	{
		m_Result = res;
		// Cancel hands this selection back unchanged.
		m_DefSelectBag = in_selectItem;
		m_SelectBag = in_selectItem;

		ElementGranrUseItemBar first = null;
		ElementGranrUseItemBar selected = null;
		foreach (InventoryListResponsePacket.Bag bag in in_items)
		{
			ElementGranrUseItemBar bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<ElementGranrUseItemBar>();
			bar.SetInfo(bag, GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo));
			bar.ChangeColor(false);
			m_ScrollBarPanel.AddBar(bar.gameObject);
			m_BarList.Add(bar);

			if (first == null)
			{
				first = bar;
			}
			// Matches by itemUniqueNo; if several bags share it, the last one's bar wins.
			if (in_selectItem.HasValue && in_selectItem.Value.itemUniqueNo == bag.itemUniqueNo)
			{
				selected = bar;
			}
		}
		m_ScrollBarPanel.BarRoot.Reposition();
		m_ScrollBarPanel.ScrollReset();

		SetFocus();

		// No selection, or no match, falls back to the first bar.
		if (selected == null)
		{
			selected = first;
		}
		if (selected != null)
		{
			SelectExec(selected);
		}
	}
}
