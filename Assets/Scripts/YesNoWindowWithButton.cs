/*
 * Shows a three-button dialog whose choice is reported to a callback as a signed byte: 2 for the
 * extra button, 1 for Yes, and 0 for No or the back key. The two factories load different prefabs
 * but set up the window the same way. Both store the callback in a static field, so every open
 * window reports to the callback passed by the most recent Create call. Each choice invokes the
 * callback first and then destroys the window immediately.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class YesNoWindowWithButton : UiPanelControl
{
	[SerializeField]
	UILabel m_TitleLabel;
	[SerializeField]
	UILabel m_ButtonLabel;
	[SerializeField]
	UILabel m_YesButtonLabel;
	[SerializeField]
	UILabel m_NoButtonLabel;
	[SerializeField]
	UILabel m_Msg;
	[SerializeField]
	BoxCollider m_Col;

	/// <summary>
	/// Invoked without a null check, so the action passed to a factory must not be null.
	/// </summary>
	private static Action<SByte> m_ButtonAction;

	public UILabel TitleLabel { get { return m_TitleLabel; } }
	public UILabel ButtonLael { get { return m_ButtonLabel; } }
	public UILabel YesButtonLael { get { return m_YesButtonLabel; } }
	public UILabel NoButtonLael { get { return m_NoButtonLabel; } }
	public UILabel Msg { get { return m_Msg; } }
	public BoxCollider Col { get { return m_Col; } }

	public static YesNoWindowWithButton Create(Action<SByte> buttonAction)
	{

		GameObject windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,GameConstants.UiObjectName.YES_NO_WINDOW_WITH_BUTTON,false);
		YesNoWindowWithButton window = windowObject.GetComponent<YesNoWindowWithButton>();
		m_ButtonAction = buttonAction;
	
		CommonApiBase.AddDeleteUIObject(window.gameObject);
	
		return window;
	}

	public static YesNoWindowWithButton CreateWithButton2(Action<SByte> buttonAction)
	{

		GameObject windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.UiObjectName.YES_NO_WINDOW_WITH_BUTTON_2, false);
		YesNoWindowWithButton window = windowObject.GetComponent<YesNoWindowWithButton>();
		m_ButtonAction = buttonAction;
	
		CommonApiBase.AddDeleteUIObject(window.gameObject);
	
		return window;
	}
	
	protected override void Awake()
	{
		base.Awake();

		List<GameObject> select_buttons = new List<GameObject>();
		// The parents of the labels are registered as the buttons, so each label must sit directly
		// under its button object.
		select_buttons.Add(m_ButtonLabel.transform.parent.gameObject);
		select_buttons.Add(m_YesButtonLabel.transform.parent.gameObject);
		select_buttons.Add(m_NoButtonLabel.transform.parent.gameObject);
		UIFocusableComponent.CreateAndSetFocus(select_buttons.ToArray(), UIFocusableComponent.OperationMode.EventResponse, this.gameObject);
	}
	
	
	/// <summary>
	/// Each name is tested separately, and a match destroys the window after its callback returns.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		string name = component.name;

		if (name == "Button")
		{
			// The callback runs before destruction, so it can still read this window's labels.
			m_ButtonAction(2);
			ClickButton();
		}

		if (name == "ButtonYes")
		{
			m_ButtonAction(1);
			ClickYesButton();
		}
		
		if (name == "ButtonNo")
		{
			m_ButtonAction(0);
			ClickNoButton();
		}
	}

	public override void OnBackKey()
	{
		m_ButtonAction(0);
		ClickNoButton();
	}
	
	public void SetModal()
	{
		// Unlike the other dialog, the collider is sized from the UI root alone, without dividing
		// by any scale.
		m_Col.size = new Vector3((GameSystemBase.UIRootWidth) * 1.5f, (GameSystemBase.UIRootHeight) * 1.5f, 1f);
		Vector3 pos;
		while(true)
		{
			pos = base.gameObject.transform.position;
			// The depth is fixed at -600, multiplied by the world z scale.
			pos.z = -600f * base.gameObject.transform.lossyScale.z;
			break;
		}

		base.gameObject.transform.position = pos;
	}

	void ClickButton()
	{
		// DestroyImmediate removes the object at once, so nothing after this call in the same
		// handler should touch the window.
		GameObject.DestroyImmediate (this.gameObject);
		return;
	}

	void ClickYesButton()
	{
		GameObject.DestroyImmediate (this.gameObject);
	}

	void ClickNoButton()
	{
		GameObject.DestroyImmediate (this.gameObject);
	}

	public void SetButtonLabel(string buttonStr, string yesButtonStr, string noButtonStr)
	{
		m_ButtonLabel.text = buttonStr;
		m_YesButtonLabel.text = yesButtonStr;
		m_NoButtonLabel.text = noButtonStr;
	}

	public void SetMsgLabel(string title, string msg)
	{
		m_TitleLabel.text = title;
		m_Msg.text = msg;
	}
}
