using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pad focus links of a paged bar list: finding the visible ends of the list and putting the
/// page controls between the last bar and the button below them.
/// </summary>
public static class UIFocusableItemLinkUtility
{
	/// <summary>The first and the last bar shown (top and end stay as given when none is shown).</summary>
	public static void FindBarListTopEndObject<T>(List<T> barList, ref GameObject top, ref GameObject end) where T : Component
	{
		if (barList == null)
		{
			return;
		}
		foreach (T bar in barList)
		{
			if (bar == null || !bar.gameObject.activeSelf)
			{
				continue;
			}
			if (top == null)
			{
				top = bar.gameObject;
			}
			end = bar.gameObject;
		}
	}

	/// <summary>
	/// Links the page controls in a row (left / right between them), up to the bar above them and
	/// down to the object below them; the bar above goes down to the first control and the object
	/// below goes up to it.
	/// </summary>
	public static void FormatPageCtrl(UIFocusableComponent focus, GameObject upper, GameObject lower, GameObject[] pageCtrl)
	{
		if (focus == null || pageCtrl == null || pageCtrl.Length == 0)
		{
			return;
		}
		for (int i = 0; i < pageCtrl.Length; i++)
		{
			GameObject left = i > 0 ? pageCtrl[i - 1] : null;
			GameObject right = i + 1 < pageCtrl.Length ? pageCtrl[i + 1] : null;
			focus.AddItemLinkElem(new UIFocusableItemLinkElem(pageCtrl[i], upper, lower, right, left));
		}
		if (upper != null)
		{
			focus.UpdateItemLinkElem(upper, null, pageCtrl[0], null, null);
		}
		if (lower != null)
		{
			focus.UpdateItemLinkElem(lower, pageCtrl[0], null, null, null);
		}
	}
}
