using System;
using UnityEngine;

/// <summary>
/// Component of the NGUI prefab "ui/InputTextBox": a title, a message, a text input and OK /
/// Cancel buttons. CommonApiBase sets the public fields right after creating it. OK hands the
/// entered text to action; Cancel closes without calling it. Either destroys the box.
/// </summary>
public class TextInputControl : MonoBehaviour
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_MessageLabel;
	[SerializeField] private UIInput m_Input;
	[SerializeField] private GameObject m_OkButton;
	[SerializeField] private GameObject m_CancelButton;

	public string title;
	public string message;
	/// <summary>Text the input starts with.</summary>
	public string inputText;
	/// <summary>Receives the entered text when OK is pressed.</summary>
	public Action<string> action;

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
		}
		if (m_Input != null)
		{
			m_Input.text = inputText ?? string.Empty;
		}
		DialogButtons.Bind(m_OkButton, gameObject, "OnClickOk");
		DialogButtons.Bind(m_CancelButton, gameObject, "OnClickCancel");
	}

	void OnClickOk(GameObject button)
	{
		if (m_Answered)
		{
			return;
		}
		m_Answered = true;
		if (action != null)
		{
			action((m_Input != null) ? m_Input.text : inputText);
		}
		Destroy(DialogButtons.FindDialogRoot(transform));
	}

	void OnClickCancel(GameObject button)
	{
		m_Answered = true;
		Destroy(DialogButtons.FindDialogRoot(transform));
	}
}
