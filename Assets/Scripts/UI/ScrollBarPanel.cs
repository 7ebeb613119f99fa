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
