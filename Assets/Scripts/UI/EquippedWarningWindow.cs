using System;
using UnityEngine;

/// <summary>Tells the player an item is already equipped (an OK dialog); the callback gets the answer.</summary>
public class EquippedWarningWindow : MonoBehaviour
{
	string title = string.Empty;
	string message = string.Empty;

	public void SetText(string title, string message)
	{
		this.title = title;
		this.message = message;
	}

	/// <summary>Shows the dialog; result is called when it is closed, then this window goes.</summary>
	public void SetCallback(Action<bool> result)
	{
		OkWindowExec.Create(res =>
		{
			if (result != null)
			{
				result(res);
			}
			Destroy(gameObject);
		}, title, message);
	}
}
