using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bar list with a pull-down of filters: meta_datas keeps every item in all_datas and shows those
/// the chosen filter lets through; choosing another filter shows its items.
/// </summary>
public class PullDownBarList : BarListManager
{
	[SerializeField]
	PullDownListButton m_pull_down;

	ScrollBarPagePanel.FilterInfo[] filters = new ScrollBarPagePanel.FilterInfo[0];
	UIFocusableComponent focus;

	/// <summary>Every item, before filtering.</summary>
	protected object[] all_datas = new object[0];

	public override object[] meta_datas
	{
		set
		{
			all_datas = value ?? new object[0];
			base.meta_datas = Filter(m_pull_down != null ? m_pull_down.now_select_idx : -1);
		}
	}

	/// <summary>Fills the pull-down with the filters' labels, the first one chosen.</summary>
	public void PullDownInit(ScrollBarPagePanel.FilterInfo[] filters)
	{
		this.filters = filters;
		List<string> labels = new List<string>();
		foreach (ScrollBarPagePanel.FilterInfo filter in filters)
		{
			labels.Add(filter.labelText);
		}
		m_pull_down.Init(labels, label => ApplyFilter());
	}

	/// <summary>Shows the items of the chosen filter again.</summary>
	public void ExecuteCallBack()
	{
		ApplyFilter();
	}

	/// <summary>Focus whose parts follow this list each time its bars change.</summary>
	public void SetForcusComponent(UIFocusableComponent focus)
	{
		this.focus = focus;
	}

	/// <summary>The pull-down's objects, then the bars and page control.</summary>
	public new GameObject[] GetFocusObjects()
	{
		List<GameObject> ret = new List<GameObject>();
		if (m_pull_down != null)
		{
			ret.AddRange(m_pull_down.GetFocusObjList());
		}
		ret.AddRange(base.GetFocusObjects());
		return ret.ToArray();
	}

	void ApplyFilter()
	{
		base.meta_datas = Filter(m_pull_down != null ? m_pull_down.now_select_idx : -1);
		if (focus != null)
		{
			focus.SetParts(GetFocusObjects(), false);
		}
	}

	object[] Filter(int index)
	{
		if (index < 0 || index >= filters.Length || filters[index].condition == null)
		{
			return all_datas;
		}
		return Array.FindAll(all_datas, data => filters[index].condition(data));
	}
}
