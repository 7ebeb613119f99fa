/*
 * A two-message version of the OK dialog, created from the OkErrorWindow2 prefab. It stores a
 * result callback and fills a title and two message labels. Awake registers Background/Button_OK
 * as the focusable decide target. OK and the back key both destroy the window immediately and
 * report true to the callback. OK destroys the window before the call, and the back key destroys
 * it after.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OkWindowExec2 : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_MessageLbel1;
	[SerializeField]
	private UILabel m_MessageLbel2;

	private Action<bool> result;

	public static OkWindowExec2 Create(Action<bool> res, string title, string message1, string message2)
	{
		OkWindowExec2 window = CommonApiBase.CreateUi("UI/Prefab/", "OkErrorWindow2").GetComponent<OkWindowExec2>();
		window.result = res;
		window.SetLabel(title, message1, message2);

		return window;
	}

	protected override void Awake()
	{
		base.Awake();

		List<GameObject> buttonObjects = new List<GameObject>();
		buttonObjects.Add(transform.Find("Background/Button_OK").gameObject);
		UIFocusableComponent.CreateAndSetFocus(buttonObjects.ToArray(), UIFocusableComponent.OperationMode.DECIDE, gameObject);
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name != null)
		{
			if (name == "Button_OK")
			{
				// DestroyImmediate removes the object at once, so only the captured result field
				// is used after this point.
				GameObject.DestroyImmediate(gameObject);
				if (result != null)
					result(true);
			}
		}
	}

	public override void OnBackKey()
	{
		if (result != null)
			result(true);

		GameObject.DestroyImmediate(gameObject);
	}

	public void SetLabel(string title, string message1, string message2)
	{
		m_TitleLabel.text = title;
		m_MessageLbel1.text = message1;
		m_MessageLbel2.text = message2;
	}

	public void SetLabel(string title, string message1, string message2, UIWidget.Pivot pivot1, Vector3 messagePos1, UIWidget.Pivot pivot2, Vector3 messagePos2)
	{
		SetLabel(title, message1, message2);
		m_MessageLbel1.pivot = pivot1;
		m_MessageLbel1.transform.localPosition = messagePos1;
		m_MessageLbel2.pivot = pivot2;
		m_MessageLbel2.transform.localPosition = messagePos2;
	}

}
