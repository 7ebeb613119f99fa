using UnityEngine;

/// <summary>
/// The uGUI main UI layer as one switch: visible while the layer's root is active.
/// </summary>
public static class MainUIContainer
{
	public static bool visible
	{
		get { return UGUI.UIManager.instance.GetLayer(UGUI.UIManager.Layer.MainUI).gameObject.activeSelf; }
		set { UGUI.UIManager.instance.GetLayer(UGUI.UIManager.Layer.MainUI).gameObject.SetActive(value); }
	}
}
