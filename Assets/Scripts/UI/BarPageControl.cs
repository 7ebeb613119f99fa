using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Page switcher under a bar list: left and right arrows and a page-number input showing
/// "now/max". Arrows and input change NowPage and call UpdateFunc with the new page (1-based);
/// setting NowPage or MaxPage from code only redraws.
/// </summary>
public class BarPageControl : UiPanelControl
{
	[SerializeField]
	GameObject m_LeftArrow;

	[SerializeField]
	GameObject m_RightArrow;

	[SerializeField]
	UIInput m_PageInput;

	[SerializeField]
	UILabel m_MaxPageLabel;

	int m_NowPage = 1;
	int m_MaxPage = 1;

	public Action<int> UpdateFunc;

	public GameObject LeftArrowObject
	{
		get { return m_LeftArrow; }
	}

	public GameObject RightArrowObject
	{
		get { return m_RightArrow; }
	}

	public GameObject PageInputObject
	{
		get { return m_PageInput != null ? m_PageInput.gameObject : null; }
	}

	public int NowPage
	{
		get { return m_NowPage; }
		set
		{
			m_NowPage = value;
			Redraw();
		}
	}

	/// <summary>NowPage as a 0-based index.</summary>
	public int NowPageAsIdx
	{
		get { return m_NowPage - 1; }
	}

	public int MaxPage
	{
		get { return m_MaxPage; }
		set
		{
			m_MaxPage = value;
			Redraw();
		}
	}

	/// <summary>Pages needed for count items at perPage a page; never fewer than one.</summary>
	public void CalcMaxPage(int count, int perPage)
	{
		MaxPage = perPage > 0 ? Math.Max(1, (count + perPage - 1) / perPage) : 1;
	}

	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(LeftArrowObject);
		list.Add(PageInputObject);
		list.Add(RightArrowObject);
		list.RemoveAll(obj => obj == null);
		return list;
	}

	protected override void Awake()
	{
		base.Awake();
		Redraw();
	}

	/// <summary>The arrows wrap round: left on the first page goes to the last.</summary>
	public override void OnChildClick(GameObject component)
	{
		if (m_MaxPage <= 1)
		{
			return;
		}
		if (component == m_LeftArrow)
		{
			ChangePage(m_NowPage > 1 ? m_NowPage - 1 : m_MaxPage);
		}
		else if (component == m_RightArrow)
		{
			ChangePage(m_NowPage < m_MaxPage ? m_NowPage + 1 : 1);
		}
	}

	/// <summary>A typed page outside 1..MaxPage is refused and the current one shown again.</summary>
	public override void OnChildSubmit(GameObject component)
	{
		string text = string.Empty;
		if (m_PageInput != null && component == m_PageInput.gameObject
			&& CommonUtilBase.PageInputSubmit(m_PageInput.text, 1, m_MaxPage, ref text))
		{
			ChangePage(int.Parse(text));
		}
		else
		{
			Redraw();
		}
	}

	void ChangePage(int page)
	{
		NowPage = page;
		if (UpdateFunc != null)
		{
			UpdateFunc(page);
		}
	}

	void Redraw()
	{
		if (m_PageInput != null)
		{
			m_PageInput.text = m_NowPage.ToString();
		}
		if (m_MaxPageLabel != null)
		{
			m_MaxPageLabel.text = "/" + m_MaxPage;
		}
		bool paged = m_MaxPage > 1;
		foreach (GameObject arrow in new GameObject[] { m_LeftArrow, m_RightArrow })
		{
			Collider col = arrow != null ? arrow.GetComponent<Collider>() : null;
			if (col != null)
			{
				col.enabled = paged;
			}
		}
	}
}
