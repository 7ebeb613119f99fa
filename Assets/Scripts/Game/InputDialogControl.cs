using System;
using UnityEngine;

/// <summary>
/// Component of the NGUI prefab "ui/InputDialog": a title, a message, a text input and OK /
/// Cancel buttons. CommonApiBase sets the public fields right after creating it; Start lays the
/// dialog out, and a button press reports (OK?, entered text) through action and destroys the
/// dialog.
/// </summary>
public class InputDialogControl : MonoBehaviour
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_MessageLabel;
	[SerializeField] private UIWidget m_MessageBg;
	[SerializeField] private UIInput m_Input;
	[SerializeField] private GameObject m_OkButton;
	[SerializeField] private GameObject m_CancelButton;
	[SerializeField] private UILabel m_OkLabel;
	[SerializeField] private UILabel m_CancelLabel;

	public string title;
	public string message;
	public float? messageBgHeight;
	/// <summary>Longest text the input takes (0: no limit).</summary>
	public int inputMaxChars;
	/// <summary>Text the input starts with.</summary>
	public string inputText;
	public UIInput.KeyboardType inputKeyboardType = UIInput.KeyboardType.Default;
	/// <summary>Receives true and the text for OK, false and the text for Cancel.</summary>
	public Action<bool, string> action;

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
		if (m_MessageBg != null && messageBgHeight.HasValue)
		{
			m_MessageBg.height = (int)messageBgHeight.Value;
		}
		if (m_Input != null)
		{
			m_Input.maxChars = inputMaxChars;
			m_Input.type = inputKeyboardType;
			m_Input.text = inputText ?? string.Empty;
		}
		DialogButtons.Bind(m_OkButton, gameObject, "OnClickOk");
		DialogButtons.Bind(m_CancelButton, gameObject, "OnClickCancel");
	}

	/// <summary>Sets the button labels; a null label keeps the prefab's text.</summary>
	public void SetButtonText(string okText, string cancelText)
	{
		if (okText != null && m_OkLabel != null)
		{
			m_OkLabel.text = okText;
		}
		if (cancelText != null && m_CancelLabel != null)
		{
			m_CancelLabel.text = cancelText;
		}
	}

	void OnClickOk(GameObject button)
	{
		Answer(true);
	}

	void OnClickCancel(GameObject button)
	{
		Answer(false);
	}

	private void Answer(bool ok)
	{
		if (m_Answered)
		{
			return;
		}
		m_Answered = true;
		if (action != null)
		{
			action(ok, (m_Input != null) ? m_Input.text : inputText);
		}
		Destroy(DialogButtons.FindDialogRoot(transform));
	}
}
