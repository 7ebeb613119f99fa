using UnityEngine;

/// <summary>
/// Wiring shared by the NGUI input dialogs (InputDialogControl, TextInputControl).
/// </summary>
public static class DialogButtons
{
	/// <summary>Makes a button's click call the named method on target.</summary>
	public static void Bind(GameObject button, GameObject target, string method)
	{
		if (button == null)
		{
			return;
		}
		UIButtonMessage message = button.GetComponent<UIButtonMessage>();
		if (message == null)
		{
			message = button.AddComponent<UIButtonMessage>();
		}
		message.target = target;
		message.functionName = method;
		message.trigger = UIButtonMessage.Trigger.OnClick;
	}

	/// <summary>
	/// The prefab instance a dialog control sits in (the object created under the UI anchor or
	/// root), which callers wait on and which closing destroys.
	/// </summary>
	public static GameObject FindDialogRoot(Transform control)
	{
		Transform t = control;
		while (t.parent != null && t.parent.GetComponent<UIAnchor>() == null && t.parent.GetComponent<UIRoot>() == null)
		{
			t = t.parent;
		}
		return t.gameObject;
	}
}
