/*
 * Shows a choice window built from a named UI prefab and reports the player's pick through a
 * callback. ShowWindow creates the window, subscribes the caller's delegate, then yields until the
 * window is destroyed. Awake fills the four labels from the string table. Any child click destroys
 * the window, with "FirstButton" reporting true and "CreateButton" false.
 */
using System;
using System.Collections;
using UnityEngine;

public class InheritingMainWindow : UiPanelControl
{
	[SerializeField]
	private UILabel _titleLabel;
	[SerializeField]
	private UILabel _messageLabel;
	[SerializeField]
	private UILabel _firstButtonLabel;
	[SerializeField]
	private UILabel _inheritButtonLabel;
	protected virtual UILabel titleLabel
	{
		get
		{
			return _titleLabel;
		}
	}

	protected virtual UILabel messageLabel
	{
		get
		{
			return _messageLabel;
		}
	}

	protected virtual UILabel firstButtonLabel
	{
		get
		{
			return _firstButtonLabel;
		}
	}

	protected virtual UILabel inheritButtonLabel
	{
		get
		{
			return _inheritButtonLabel;
		}
	}

	protected virtual event Action<bool> onSelectInherit;

	private static InheritingMainWindow Create()
	{
		return CommonApiBase.CreateUi("InheritingMainWindowPanel").GetComponent<InheritingMainWindow>();
	}

	public static IEnumerator ShowWindow(Action<bool> dest)
	{
		InheritingMainWindow window = InheritingMainWindow.Create();
		window.onSelectInherit += dest;
		// A destroyed Unity object converts to false, so this wait ends once OnChildClick destroys
		// the window.
		yield return new WaitWhile((Func<bool>)(() => (bool)window));
	}

	public override void OnChildClick(GameObject component)
	{
		string clickedName = component.name;
		if (clickedName != null)
		{
			if (!(clickedName == "FirstButton"))
			{
				if (clickedName == "CreateButton")
				{
					this.onSelectInherit?.Invoke(false);
				}
			}
			else
			{
				this.onSelectInherit?.Invoke(true);
			}
		}
		// Runs for every click, so other buttons close the window and end the coroutine without
		// invoking the callback.
		UnityEngine.Object.Destroy(base.gameObject);
	}

	protected override void Awake()
	{
		base.Awake();
		titleLabel.text = StringTable.LoginUI1;
		messageLabel.text = StringTable.LoginUI2;
		firstButtonLabel.text = StringTable.LoginUI3;
		inheritButtonLabel.text = StringTable.LoginUI4;
	}
}
