using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List of bars made from one prefab, one per item of meta_datas, max_bar_count to a page (all on
/// one page when it is 0). A click on a bar selects it (alone, or toggled when multi-select), runs
/// bar_command and then the click action.
/// </summary>
public class BarListManager : UiPanelControl
{
	[SerializeField]
	BarBase m_bar_prefab;

	[SerializeField]
	UIGrid m_grid;

	[SerializeField]
	UIDraggablePanel m_drag_panel;

	[SerializeField]
	BarPageControl m_bar_page_control;

	[SerializeField]
	int m_max_bar_count;

	[SerializeField]
	bool m_is_multi_select;

	object[] m_meta_datas = new object[0];
	Action<BarBase> m_bar_click_action;
	Action m_list_change_event;
	int m_start_index;

	/// <summary>Selection per item of meta_datas.</summary>
	protected bool[] is_selected_flags = new bool[0];

	protected BarBase bar_prefab { get; set; }

	public int max_bar_count { get; protected set; }

	/// <summary>The bars of the page shown.</summary>
	public List<BarBase> bar_list { get; protected set; } = new List<BarBase>();

	public IBarCommand bar_command { get; set; }

	public Action list_chagne_event
	{
		protected get { return m_list_change_event; }
		set { m_list_change_event = value; }
	}

	/// <summary>Setting it clears the selection and shows the first page.</summary>
	public virtual object[] meta_datas
	{
		get { return m_meta_datas; }
		set
		{
			m_meta_datas = value ?? new object[0];
			is_selected_flags = new bool[m_meta_datas.Length];
			if (m_bar_page_control != null)
			{
				m_bar_page_control.NowPage = 1;
				m_bar_page_control.CalcMaxPage(m_meta_datas.Length, m_max_bar_count);
			}
			ShowPage(0);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		bar_list = new List<BarBase>();
		max_bar_count = m_max_bar_count;
		if (bar_prefab == null)
		{
			bar_prefab = m_bar_prefab;
		}
		if (m_bar_page_control != null)
		{
			m_bar_page_control.UpdateFunc += page => ShowPage((page - 1) * m_max_bar_count);
		}
	}

	public void SetBarClickAction(Action<BarBase> action)
	{
		m_bar_click_action = action;
	}

	void ShowPage(int start_index)
	{
		m_start_index = start_index;
		RecreateBar(start_index);
		ScrollReset();
		if (m_list_change_event != null)
		{
			m_list_change_event();
		}
	}

	/// <summary>Makes the bars for the items from start_index on, dropping the old ones.</summary>
	protected virtual void RecreateBar(int start_index)
	{
		foreach (BarBase old in bar_list)
		{
			if (old != null)
			{
				old.transform.parent = null;
				Destroy(old.gameObject);
			}
		}
		bar_list = new List<BarBase>();
		int count = m_max_bar_count > 0 ? Math.Min(m_max_bar_count, m_meta_datas.Length - start_index) : m_meta_datas.Length - start_index;
		for (int i = 0; i < count; i++)
		{
			BarBase bar = Instantiate(bar_prefab);
			bar.name = bar_prefab.name + i;
			bar.transform.parent = transform;
			bar.transform.localPosition = Vector3.zero;
			bar.transform.localScale = Vector3.one;
			bar.parentScroll = gameObject;
			bar.MetaData = m_meta_datas[start_index + i];
			bar.IsSelected = is_selected_flags[start_index + i];
			if (bar.GetComponent<UiComponentControl>() == null)
			{
				bar.gameObject.AddComponent<UiComponentControl>();
			}
			bar.GetComponent<UiComponentControl>().panelControll = this;
			bar_list.Add(bar);
		}
	}

	/// <summary>Draws the bars of the page shown again, e.g. after their data changed.</summary>
	public void UpdateBar()
	{
		for (int i = 0; i < bar_list.Count && m_start_index + i < m_meta_datas.Length; i++)
		{
			bar_list[i].MetaData = m_meta_datas[m_start_index + i];
			bar_list[i].IsSelected = is_selected_flags[m_start_index + i];
		}
	}

	public BarBase GetFirstBar()
	{
		return bar_list.Count > 0 ? bar_list[0] : null;
	}

	public override void OnChildClick(GameObject component)
	{
		BarBase bar = component.GetComponent<BarBase>();
		if (bar != null && bar_list.Contains(bar))
		{
			OnBarClick(bar);
		}
	}

	/// <summary>Clicks the bar of item index, turning to its page first.</summary>
	public void BarClick(int index)
	{
		if (index < 0 || index >= m_meta_datas.Length)
		{
			return;
		}
		if (index < m_start_index || index >= m_start_index + bar_list.Count)
		{
			int page = m_max_bar_count > 0 ? index / m_max_bar_count : 0;
			if (m_bar_page_control != null)
			{
				m_bar_page_control.NowPage = page + 1;
			}
			ShowPage(page * m_max_bar_count);
		}
		OnBarClick(bar_list[index - m_start_index]);
	}

	public void FirstBarClick()
	{
		if (bar_list.Count > 0)
		{
			OnBarClick(bar_list[0]);
		}
	}

	/// <summary>Unselects every row.</summary>
	public void ResetSelectedFlags()
	{
		for (int i = 0; i < is_selected_flags.Length; i++)
		{
			is_selected_flags[i] = false;
		}
		for (int i = 0; i < bar_list.Count; i++)
		{
			bar_list[i].IsSelected = false;
		}
	}

	void OnBarClick(BarBase bar)
	{
		int index = m_start_index + bar_list.IndexOf(bar);
		if (m_is_multi_select)
		{
			is_selected_flags[index] = !is_selected_flags[index];
		}
		else
		{
			for (int i = 0; i < is_selected_flags.Length; i++)
			{
				is_selected_flags[i] = i == index;
			}
		}
		for (int i = 0; i < bar_list.Count && m_start_index + i < is_selected_flags.Length; i++)
		{
			bar_list[i].IsSelected = is_selected_flags[m_start_index + i];
		}
		if (bar_command != null)
		{
			bar_command.Execute(bar);
		}
		if (m_bar_click_action != null)
		{
			m_bar_click_action(bar);
		}
	}

	/// <summary>Lays the bars out and scrolls back to the first.</summary>
	public void ScrollReset()
	{
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
		if (m_drag_panel != null)
		{
			m_drag_panel.ResetPosition();
		}
	}

	/// <summary>The bars, then the page control's objects.</summary>
	public GameObject[] GetFocusObjects()
	{
		List<GameObject> ret = bar_list.ConvertAll(bar => bar.gameObject);
		ret.RemoveAll(obj => obj == null || !obj.activeSelf);
		if (m_bar_page_control != null)
		{
			ret.AddRange(m_bar_page_control.GetFocusObjList());
		}
		return ret.ToArray();
	}
}
