using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A button showing the chosen item; clicking it opens a list of the items (bars made from a
/// prefab under a grid). Choosing one closes the list, shows it on the button and passes its text
/// to the callback; choosing the item already chosen does nothing unless PermitSameSelect.
/// </summary>
public class PullDownListButton : UiPanelControl
{
	[SerializeField]
	UILabel m_ButtonLabel;

	[SerializeField]
	GameObject m_ListRoot;

	[SerializeField]
	UIGrid m_Grid;

	[SerializeField]
	GameObject m_BarPrefab;

	readonly List<string> items = new List<string>();
	/// <summary>The value each item stands for (null for items given as plain text).</summary>
	readonly List<object> datas = new List<object>();
	readonly List<GameObject> bars = new List<GameObject>();
	Action<string> callback;

	public bool PermitSameSelect;

	/// <summary>
	/// Set by owners that step through the items with left/right themselves; this list reacts to
	/// clicks only, so there is no left/right stepping of its own to leave out.
	/// </summary>
	public bool disableDefaultLR;

	/// <summary>Index of the chosen item, -1 before Init.</summary>
	public int now_select_idx = -1;

	/// <summary>The grid the item bars are laid out by.</summary>
	public UIGrid Grid
	{
		get { return m_Grid; }
	}

	public UILabel ButtonLabel
	{
		get { return m_ButtonLabel; }
	}

	public GameObject ButtonObj
	{
		get { return m_ButtonLabel.transform.parent.gameObject; }
	}

	protected override void Awake()
	{
		base.Awake();
		SetListOpen(false);
	}

	/// <summary>Sets the items, the first one chosen, without calling back.</summary>
	public void Init(IEnumerable<string> list, Action<string> callback)
	{
		datas.Clear();
		foreach (string text in list)
		{
			datas.Add(null);
		}
		SetItems(list, callback);
	}

	/// <summary>Items showing their label text and standing for their meta data (GetSelectedBarData).</summary>
	public void Init(IEnumerable<UiListlItemParam> list, Action<string> callback)
	{
		List<string> texts = new List<string>();
		datas.Clear();
		foreach (UiListlItemParam param in list)
		{
			texts.Add(param.labelText);
			datas.Add(param.metaData);
		}
		SetItems(texts, callback);
	}

	/// <summary>The value the chosen item stands for; default when there is none or it is not a T.</summary>
	public T GetSelectedBarData<T>()
	{
		if (now_select_idx < 0 || now_select_idx >= datas.Count || !(datas[now_select_idx] is T))
		{
			return default(T);
		}
		return (T)datas[now_select_idx];
	}

	void SetItems(IEnumerable<string> list, Action<string> callback)
	{
		this.callback = callback;
		items.Clear();
		items.AddRange(list);
		foreach (GameObject bar in bars)
		{
			Destroy(bar);
		}
		bars.Clear();
		for (int i = 0; i < items.Count; i++)
		{
			GameObject bar = NGUITools.AddChild(m_Grid.gameObject, m_BarPrefab);
			bar.name = m_BarPrefab.name + i;
			UILabel label = bar.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = items[i];
			}
			if (bar.GetComponent<UiComponentControl>() == null)
			{
				bar.AddComponent<UiComponentControl>();
			}
			bar.GetComponent<UiComponentControl>().panelControll = this;
			bars.Add(bar);
		}
		m_Grid.Reposition();
		Select(items.Count > 0 ? 0 : -1);
	}

	/// <summary>Shows the item with this text as chosen, without calling back.</summary>
	public void SelectBar(string text)
	{
		int index = items.IndexOf(text);
		if (index >= 0)
		{
			Select(index);
		}
	}

	public string GetSelection()
	{
		return now_select_idx >= 0 ? items[now_select_idx] : null;
	}

	/// <summary>Calls back with the chosen item again.</summary>
	public void ExecuteCallBack()
	{
		if (now_select_idx >= 0 && callback != null)
		{
			callback(items[now_select_idx]);
		}
	}

	/// <summary>The button, then the items while the list is open.</summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(ButtonObj);
		if (m_ListRoot != null && m_ListRoot.activeSelf)
		{
			list.AddRange(bars);
		}
		return list;
	}

	public override void OnChildClick(GameObject component)
	{
		if (component == ButtonObj)
		{
			SetListOpen(!m_ListRoot.activeSelf);
			return;
		}
		int index = bars.IndexOf(component);
		if (index < 0)
		{
			return;
		}
		SetListOpen(false);
		if (index != now_select_idx || PermitSameSelect)
		{
			Select(index);
			ExecuteCallBack();
		}
	}

	/// <summary>Only an open list takes the back key; a closed one leaves it to its window.</summary>
	protected override bool TakesBackKey()
	{
		return m_ListRoot != null && m_ListRoot.activeSelf;
	}

	public override void OnBackKey()
	{
		if (m_ListRoot != null && m_ListRoot.activeSelf)
		{
			SetListOpen(false);
		}
	}

	void Select(int index)
	{
		now_select_idx = index;
		m_ButtonLabel.text = index >= 0 ? items[index] : string.Empty;
	}

	void SetListOpen(bool open)
	{
		if (m_ListRoot != null)
		{
			m_ListRoot.SetActive(open);
		}
	}
}
