using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolling bar list. The core (bars under BarRoot, CreateAndSetBar, ScrollReset) is
/// ScrollBarPanel_lambda's; this adds bars whose clicks go to another panel, a re-layout that
/// keeps the scroll position, and scrolling a bar into view.
/// </summary>
public class ScrollBarPanel : ScrollBarPanel_lambda
{
	/// <summary>Bar that AddDefBar makes when it is given no resource path.</summary>
	[SerializeField]
	GameObject m_DefBarPrefab = null;

	/// <summary>When on (the default), a click turns the clicked bar's selection over.</summary>
	public bool InvertSelctionFlag = true;

	/// <summary>Called with the clicked bar (the BarBase on it), after its selection is turned over.</summary>
	public Action<BarBase> BarClickAction;

	public override void OnChildClick(GameObject component)
	{
		BarBase bar = component.GetComponent<BarBase>();
		if (bar != null && !isAnimation)
		{
			if (InvertSelctionFlag)
			{
				bar.IsSelected = !bar.IsSelected;
			}
			if (BarClickAction != null)
			{
				BarClickAction(bar);
			}
		}
		base.OnChildClick(component);
	}

	/// <summary>
	/// Adds a bar made from resPath (the default bar when it is null or empty) that holds data, at
	/// the end of the list.
	/// </summary>
	public BarBase AddDefBar(string resPath, object data)
	{
		GameObject prefab = string.IsNullOrEmpty(resPath) ? m_DefBarPrefab : Resources.Load(resPath) as GameObject;
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.transform.localScale = Vector3.one;
		AddBar(obj);
		obj.transform.localPosition = Vector3.zero;
		BarBase bar = obj.GetComponent<BarBase>();
		bar.parentScroll = gameObject;
		bar.MetaData = data;
		BarRoot.Reposition();
		return bar;
	}

	/// <summary>The first bar for which match is true, or null.</summary>
	public BarBase FindBar(Func<BarBase, bool> match)
	{
		foreach (GameObject obj in BarList)
		{
			BarBase bar = obj != null ? obj.GetComponent<BarBase>() : null;
			if (bar != null && match(bar))
			{
				return bar;
			}
		}
		return null;
	}

	/// <summary>The data of the bars holding a T, in list order.</summary>
	public T[] GetAllBarDataArray<T>()
	{
		List<T> result = new List<T>();
		foreach (GameObject obj in BarList)
		{
			BarBase bar = obj != null ? obj.GetComponent<BarBase>() : null;
			if (bar != null && bar.MetaData is T)
			{
				result.Add((T)bar.MetaData);
			}
		}
		return result.ToArray();
	}

	/// <summary>Adds bar under BarRoot; its clicks go to panel instead of this list.</summary>
	public void AddBar(GameObject bar, UiPanelControl panel)
	{
		AddBar(bar);
		bar.GetComponent<UiComponentControl>().panelControll = panel;
	}

	/// <summary>CreateAndSetBar whose bars send their clicks to panel.</summary>
	public void CreateAndSetBar<T>(Action<T, int> create, Action<List<T>> ret, int barNum, string resPath, UiPanelControl panel) where T : MonoBehaviour
	{
		CreateAndSetBar<T>((bar, index) =>
		{
			bar.GetComponent<UiComponentControl>().panelControll = panel;
			if (create != null)
			{
				create(bar, index);
			}
		}, ret, barNum, resPath);
	}

	/// <summary>
	/// keepPosition: lays the bars out again and pulls the view back inside them, leaving the
	/// scroll where it is (after a bar was removed); otherwise back to the top.
	/// </summary>
	public void ScrollReset(bool keepPosition)
	{
		if (!keepPosition)
		{
			ScrollReset();
			return;
		}
		BarRoot.Reposition();
		draggablePanel.RestrictWithinBounds(true);
		draggablePanel.UpdateScrollbars(true);
	}

	/// <summary>The bars of the list, in list order.</summary>
	public GameObject[] GetAllBarArray()
	{
		return BarList.ToArray();
	}

	/// <summary>How many whole bars the clipped area shows at once.</summary>
	public int BarRaito
	{
		get
		{
			float cell = BarRoot.cellHeight;
			return cell > 0f ? (int)(draggablePanel.panel.clipRange.w / cell) : 0;
		}
	}

	/// <summary>Scrolls the least distance that brings bar fully into the clipped area.</summary>
	public void MoveSelectBar(GameObject bar)
	{
		UIPanel panel = draggablePanel.panel;
		Vector4 clip = panel.clipRange;
		float half = BarRoot.cellHeight / 2f;
		float barY = BarRoot.transform.localPosition.y + bar.transform.localPosition.y;
		float top = clip.y + clip.w / 2f;
		float bottom = clip.y - clip.w / 2f;
		float move = 0f;
		if (barY + half > top)
		{
			move = top - (barY + half);
		}
		else if (barY - half < bottom)
		{
			move = bottom - (barY - half);
		}
		if (move != 0f)
		{
			// Content and clip move opposite ways, as a drag does.
			panel.transform.localPosition += new Vector3(0f, move, 0f);
			clip.y -= move;
			panel.clipRange = clip;
			draggablePanel.RestrictWithinBounds(true);
			draggablePanel.UpdateScrollbars(false);
		}
	}
}
