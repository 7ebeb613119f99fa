using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolling bar list with a filter pull-down and pages. It keeps every item given to it; the
/// chosen filter decides which are shown, max_bar_count to a page (all on one page when 0), one
/// bar (made from the bar prefab) per item. A click on a bar selects that bar alone.
/// </summary>
public class ScrollBarPagePanel : UiPanelControl
{
	/// <summary>One entry of the filter pull-down: its label and which items it lets through.</summary>
	public class FilterInfo
	{
		public string labelText;
		public Func<object, bool> condition;

		public FilterInfo()
		{
		}

		public FilterInfo(string labelText, Func<object, bool> condition)
		{
			this.labelText = labelText;
			this.condition = condition;
		}
	}

	[SerializeField]
	ScrollBarPanel m_scroll_bar_panel;

	[SerializeField]
	BarBase m_bar_prefab;

	[SerializeField]
	PullDownListButton m_pull_down;

	[SerializeField]
	BarPageControl m_page_control;

	[SerializeField]
	int m_max_bar_count;

	FilterInfo[] m_filters = new FilterInfo[0];
	readonly List<object> m_all_datas = new List<object>();
	List<object> m_shown_datas = new List<object>();
	readonly List<BarBase> m_bars = new List<BarBase>();
	object m_selected_data;

	/// <summary>Runs each time the bars shown are made again (filter, page or items changed).</summary>
	public event Action listChangeEvent;

	public ScrollBarPanel GetScrollBarPanel()
	{
		return m_scroll_bar_panel;
	}

	protected override void Awake()
	{
		base.Awake();
		if (m_page_control != null)
		{
			m_page_control.UpdateFunc += page => ShowPage(page - 1);
		}
	}

	/// <summary>Sets the filters (the first one chosen) and the items.</summary>
	public void Init(FilterInfo[] filters, object[] meta_datas)
	{
		m_filters = filters ?? new FilterInfo[0];
		m_all_datas.Clear();
		if (meta_datas != null)
		{
			m_all_datas.AddRange(meta_datas);
		}
		m_selected_data = null;

		if (m_pull_down != null)
		{
			List<string> labels = new List<string>();
			foreach (FilterInfo filter in m_filters)
			{
				labels.Add(filter.labelText);
			}
			m_pull_down.Init(labels, label => ApplyFilter());
		}
		ApplyFilter();
	}

	/// <summary>Adds the items (each param's metaData) and shows the list again.</summary>
	public void AddDataSet(UiListlItemParam[] param)
	{
		foreach (UiListlItemParam item in param)
		{
			m_all_datas.Add(item.metaData);
		}
		ApplyFilter();
	}

	/// <summary>Drops every item and bar.</summary>
	public void ResetAll()
	{
		m_all_datas.Clear();
		m_selected_data = null;
		ApplyFilter();
	}

	/// <summary>Every item, shown or not, as T.</summary>
	public T[] GetAllData<T>() where T : class
	{
		return m_all_datas.ConvertAll(data => data as T).ToArray();
	}

	/// <summary>The selected item as T, or null when none is selected.</summary>
	public T GetSelectedBarData<T>() where T : class
	{
		return m_selected_data as T;
	}

	public override void OnChildClick(GameObject component)
	{
		BarBase bar = component.GetComponent<BarBase>();
		if (bar == null || !m_bars.Contains(bar))
		{
			return;
		}
		m_selected_data = bar.MetaData;
		foreach (BarBase other in m_bars)
		{
			other.IsSelected = other == bar;
		}
	}

	void ApplyFilter()
	{
		int index = m_pull_down != null ? m_pull_down.now_select_idx : 0;
		if (index < 0 || index >= m_filters.Length || m_filters[index].condition == null)
		{
			m_shown_datas = new List<object>(m_all_datas);
		}
		else
		{
			Func<object, bool> condition = m_filters[index].condition;
			m_shown_datas = m_all_datas.FindAll(data => condition(data));
		}

		if (m_page_control != null)
		{
			m_page_control.NowPage = 1;
			m_page_control.CalcMaxPage(m_shown_datas.Count, m_max_bar_count);
		}
		ShowPage(0);
	}

	/// <summary>Makes the bars of page (0 based) under the scroll panel, dropping the old ones.</summary>
	void ShowPage(int page)
	{
		if (m_scroll_bar_panel.BarList != null)
		{
			m_scroll_bar_panel.AllBarDestroy();
		}
		m_bars.Clear();

		int start = m_max_bar_count > 0 ? page * m_max_bar_count : 0;
		int count = m_max_bar_count > 0 ? Math.Min(m_max_bar_count, m_shown_datas.Count - start) : m_shown_datas.Count;
		for (int i = 0; i < count; i++)
		{
			BarBase bar = Instantiate(m_bar_prefab);
			bar.name = m_bar_prefab.name + i;
			m_scroll_bar_panel.AddBar(bar.gameObject, this);
			bar.transform.localPosition = Vector3.zero;
			bar.transform.localScale = Vector3.one;
			bar.parentScroll = gameObject;
			bar.MetaData = m_shown_datas[start + i];
			bar.IsSelected = m_selected_data != null && bar.MetaData == m_selected_data;
			m_bars.Add(bar);
		}
		m_scroll_bar_panel.ScrollReset();

		if (listChangeEvent != null)
		{
			listChangeEvent();
		}
	}
}
