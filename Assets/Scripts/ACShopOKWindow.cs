/*
 * Single-button notice window. The two Create overloads load different prefabs, move the window to
 * local z -600 and set the title and message. The overload taking an action stores it, so that
 * pressing Yes or the back key runs it, when set, before the window destroys itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ACShopOKWindow : UiPanelControl
{
	[SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_MsgLabel;
	[SerializeField] private UILabel m_OKButtonLabel;

	private Action m_Action;

	protected override void Awake()
	{
		base.Awake();

		// Only the button label comes from the string table; title and message are supplied by
		// Create through SetText.
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CMN0010);
		SetFocus();
	}

	public static ACShopOKWindow Create(string title, string msg)
	{
		ACShopOKWindow script = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ACShopOKWindow").GetComponent<ACShopOKWindow>();
		Vector3 f = new Vector3(0, 0, -600);
		script.transform.localPosition = f;

		script.SetText(title, msg);
		return script;
	}

	public static ACShopOKWindow Create(System.Action action, string title, string msg)
	{
		ACShopOKWindow script = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ACShopOKWindowOption").GetComponent<ACShopOKWindow>();
		script.m_Action = action;
		Vector3 f = new Vector3(0, 0, -600);
		script.transform.localPosition = f;
		script.SetText(title, msg);
		return script;
	}

	public override void OnChildClick(GameObject component)
	{
		var name = component.name;
		if (name != null)
		{
			if (name.Equals("Yes"))
			{
				// m_Action stays null for windows made by the two-argument Create, so this check
				// lets that overload close without a callback.
				if (m_Action != null)
				{
					m_Action();
				}
				Destroy(this.gameObject);
			}
		}
	}

	public override void OnBackKey()
	{
		if (m_Action != null)
		{
			m_Action();
		}
		Destroy(this.gameObject);
	}

	private void SetText(string title, string msg)
	{
		m_TitleLabel.text = title;
		m_MsgLabel.text = msg;
	}

	private void SetFocus()
	{
		List<GameObject> gameObjects = new List<GameObject>();
		gameObjects.Add(m_OKButtonLabel.transform.parent.gameObject);

		UIFocusableComponent.CreateAndSetFocus(gameObjects.ToArray(), UIFocusableComponent.OperationMode.BUTTON, this.gameObject);
	}
}
