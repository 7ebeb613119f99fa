using UnityEngine;

/// <summary>Keeps the focus frame of a map quest popup; resetFocusCenter puts it back on the popup's centre.</summary>
public class MapQuestPopupFixFocus : MonoBehaviour
{
	private bool focusRectCenter;

	/// <summary>Whether the focus frame is on the centre.</summary>
	public bool isChangeFocusRectCenter()
	{
		return focusRectCenter;
	}

	public void resetFocusCenter()
	{
		transform.localPosition = Vector3.zero;
		focusRectCenter = true;
	}
}
