using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolling description text (NGUI). Setting the text scrolls back to the top; SetTextNonScroll
/// keeps the scroll where it is. Its collider object is what the pad focuses to scroll it.
/// </summary>
public class ItemDescPanel : MonoBehaviour
{
	[SerializeField]
	UILabel m_Desc;

	[SerializeField]
	UIDraggablePanel m_DragPanel;

	[SerializeField]
	UIScrollBar m_ScrollBar;

	[SerializeField]
	BoxCollider m_Col;

	public UILabel Desc
	{
		get { return m_Desc; }
		set
		{
			m_Desc = value;
			ScrollReset();
		}
	}

	public string DescText
	{
		get { return m_Desc.text; }
		set
		{
			m_Desc.text = value;
			ScrollReset();
		}
	}

	public GameObject ColObj
	{
		get { return m_Col != null ? m_Col.gameObject : gameObject; }
	}

	protected virtual void Awake()
	{
	}

	public void SetDescText(string text)
	{
		DescText = text;
	}

	public void SetTextNonScroll(string text)
	{
		m_Desc.text = text;
	}

	public void ScrollReset()
	{
		if (m_DragPanel != null)
		{
			m_DragPanel.ResetPosition();
		}
		if (m_ScrollBar != null)
		{
			m_ScrollBar.scrollValue = 0f;
		}
	}

	public List<GameObject> GetFocusObjList()
	{
		return new List<GameObject> { ColObj };
	}
}
