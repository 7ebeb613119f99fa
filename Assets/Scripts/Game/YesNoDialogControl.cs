using System;
using UnityEngine;

/// <summary>
/// Component of the NGUI prefab "ui/YesNoDialog": a title, a message and one (OK) or two (Yes/No)
/// buttons. CommonApiBase sets the public fields right after creating it; Start lays the dialog
/// out, and a button press reports its result through action and destroys the dialog.
/// </summary>
public class YesNoDialogControl : MonoBehaviour
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_MessageLabel;
	[SerializeField] private UIWidget m_MessageBg;
	[SerializeField] private GameObject m_YesButton;
	[SerializeField] private GameObject m_NoButton;
	[SerializeField] private UILabel m_YesLabel;
	[SerializeField] private UILabel m_NoLabel;
	[SerializeField] private GameObject m_ModalCollider;

	/// <summary>1: only the OK (yes) button; 2: yes and no.</summary>
	public int buttonCount = 2;
	public string title;
	public string message;
	public bool isModal;
	public bool isCenteringOnStart;
	public float? messageBgHeight;
	public UIWidget.Pivot? msgPivot;
	/// <summary>Label of the single button of a one-button dialog, applied in Start.</summary>
	public string okButtonTextOnStart;
	/// <summary>Receives true for yes/OK, false for no (and for the back key).</summary>
	public Action<bool> action;
	/// <summary>Whether the back key closes the dialog at all.</summary>
	public bool BackKeyEnable = true;
	/// <summary>Whether closing by the back key still reports false through action.</summary>
	public bool BackKeyAction = true;

	private bool m_Answered;

	void Start()
	{
		if (m_TitleLabel != null)
		{
			m_TitleLabel.text = title ?? string.Empty;
		}
		if (m_MessageLabel != null)
		{
			m_MessageLabel.text = message ?? string.Empty;
			if (msgPivot.HasValue)
			{
				m_MessageLabel.pivot = msgPivot.Value;
			}
		}
		if (m_MessageBg != null && messageBgHeight.HasValue)
		{
			m_MessageBg.height = (int)messageBgHeight.Value;
		}
		if (buttonCount == 1 && okButtonTextOnStart != null && m_YesLabel != null)
		{
			m_YesLabel.text = okButtonTextOnStart;
		}
		if (m_ModalCollider != null)
		{
			m_ModalCollider.SetActive(isModal);
		}
		if (isCenteringOnStart)
		{
			transform.localPosition = new Vector3(0f, 0f, transform.localPosition.z);
		}
		BindButton(m_YesButton, "OnClickYes");
		BindButton(m_NoButton, "OnClickNo");
		UpdateButtonPosition();
	}

	void Update()
	{
		if (BackKeyEnable && Input.GetKeyDown(KeyCode.Escape))
		{
			if (BackKeyAction)
			{
				Answer(buttonCount == 1);
			}
			else
			{
				Close();
			}
		}
	}

	/// <summary>Sets the button labels; a null label keeps the prefab's text.</summary>
	public void SetButtonText(string yesText, string noText)
	{
		if (yesText != null && m_YesLabel != null)
		{
			m_YesLabel.text = yesText;
		}
		if (noText != null && m_NoLabel != null)
		{
			m_NoLabel.text = noText;
		}
	}

	/// <summary>
	/// Shows the buttons for buttonCount: one button is centred, two sit either side of the
	/// centre at the distance the prefab gives them.
	/// </summary>
	public void UpdateButtonPosition()
	{
		if (m_YesButton == null)
		{
			return;
		}
		bool single = buttonCount == 1;
		if (m_NoButton != null)
		{
			m_NoButton.SetActive(!single);
		}
		Vector3 pos = m_YesButton.transform.localPosition;
		if (single)
		{
			m_YesButton.transform.localPosition = new Vector3(0f, pos.y, pos.z);
		}
		else if (m_NoButton != null)
		{
			float half = Mathf.Abs(m_NoButton.transform.localPosition.x - pos.x) * 0.5f;
			m_YesButton.transform.localPosition = new Vector3(-half, pos.y, pos.z);
			Vector3 noPos = m_NoButton.transform.localPosition;
			m_NoButton.transform.localPosition = new Vector3(half, noPos.y, noPos.z);
		}
	}

	/// <summary>Makes a button's click call the given method of this control.</summary>
	private void BindButton(GameObject button, string method)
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
		message.target = gameObject;
		message.functionName = method;
		message.trigger = UIButtonMessage.Trigger.OnClick;
	}

	void OnClickYes(GameObject button)
	{
		Answer(true);
	}

	void OnClickNo(GameObject button)
	{
		Answer(false);
	}

	private void Answer(bool result)
	{
		if (m_Answered)
		{
			return;
		}
		m_Answered = true;
		if (action != null)
		{
			action(result);
		}
		Close();
	}

	private void Close()
	{
		// Callers wait on the created object (while (ui) yield), so destroying it ends the wait.
		Destroy(FindDialogRoot());
	}

	private GameObject FindDialogRoot()
	{
		// The control sits inside the prefab instance created under the parent anchor; that
		// instance is the object CommonApiBase returns and waits on.
		Transform t = transform;
		while (t.parent != null && t.parent.GetComponent<UIAnchor>() == null && t.parent.GetComponent<UIRoot>() == null)
		{
			t = t.parent;
		}
		return t.gameObject;
	}
}
