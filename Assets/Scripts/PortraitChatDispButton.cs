/*
 * Chat type filter button that takes its chat type from its GameObject's name on Awake and sends
 * that type through onClick when pressed.
 */
using UnityEngine;
using UnityEngine.Events;

public class PortraitChatDispButton : MonoBehaviour
{
	public class ClickEvent : UnityEvent<ChatType>
	{
	}

	private static readonly Color disableColor = new Color(0.6f, 0.6f, 0.6f);

	private static readonly Color enableColor = Color.white;

	[SerializeField]
	private UISprite _buttonBackground;

	[SerializeField]
	private UILabel _label;

	private ClickEvent _onClick = new ClickEvent();

	protected virtual UISprite buttonBackground => _buttonBackground;

	protected virtual UILabel label => _label;

	public virtual ClickEvent onClick => _onClick;

	public ChatType chatType
	{
		get;
		set;
	}

	private void OnClick()
	{
		onClick.Invoke(chatType);
	}

	/// <summary>
	/// Only tints the background grey or white; OnClick still fires whatever the tint.
	/// </summary>
	public void SetButtonEnable(bool enable)
	{
		UISprite uISprite = buttonBackground;
		Color color;
		if (enable)
		{
			color = enableColor;
		}
		else
		{
			color = disableColor;
		}
		uISprite.color = color;
	}

	protected virtual void Awake()
	{
		string name = base.gameObject.name;
		chatType = PortraitChatWindow.GetChatType(name);
		label.text = PortraitChatWindow.GetChatTypeLabel(chatType);
	}
}
