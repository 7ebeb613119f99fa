/*
 * Shows one guild style's name in a UI row and marks it as in use while its enable info has days
 * left. It switches the frame look when selected and, on click, sends a named message with itself
 * as argument to a stored receiver. InfoUpdate stores the state that Update and OnClick read, so
 * clicks do nothing until it has run.
 */
using UnityEngine;

public class GuildStyleBar : MonoBehaviour
{
	public GuildStyleElement StyleElement
	{
		get
		{
			return this.m_element;
		}
	}

	public GuildStyleEnableInfo? StyleEnableInfo
	{
		get
		{
			return this.m_enableInfo;
		}
	}

	public GuildStyleStatusInfo? StyleStatusInfo
	{
		get
		{
			return this.m_statusInfo;
		}
	}

	private void Update()
	{
		if (this.StyleEnableInfo != null)
		{
			GuildStyleEnableInfo value = this.StyleEnableInfo.Value;
			// With enable info present but RestDay at zero or below, the stored values are
			// reapplied every frame.
			if (value.RestDay <= 0)
			{
				this.InfoUpdate(this.m_eventObj, this.m_eventName, this.m_element, this.m_enableInfo, this.m_statusInfo);
			}
		}
	}

	public void InfoUpdate(GameObject _eventObj, string _eventName, GuildStyleElement _element, GuildStyleEnableInfo? _enableInfo, GuildStyleStatusInfo? _statusInfo)
	{
		this.m_eventObj = _eventObj;
		this.m_eventName = _eventName;
		this.m_element = _element;
		this.m_enableInfo = _enableInfo;
		this.m_statusInfo = _statusInfo;
		// A null element leaves the label showing its previous text.
		if (this.m_element != null)
		{
			this.m_styleNameLabel.text = this.m_element.style_name;
		}
		// The in-use marker shows only for present enable info with positive RestDay: 3 shows it,
		// while 0 or null hides it.
		CommonUtilBase.SetActiveRecursively(this.m_usingSprite.gameObject, this.m_enableInfo != null && this.m_enableInfo.Value.RestDay > 0);
	}

	public void SelectExec(bool _select)
	{
		if (_select)
		{
			this.m_backSprite.spriteName = "windowFrameWhite";
			this.m_backSprite.color = this.SELECT_COLOR;
		}
		else
		{
			this.m_backSprite.spriteName = "windowFrameBlack";
			this.m_backSprite.color = this.NON_SELECT_COLOR;
		}
	}

	private void OnClick()
	{
		if (this.m_eventObj != null)
		{
			// A receiver without that method is ignored rather than logged as an error.
			this.m_eventObj.SendMessage(this.m_eventName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	[SerializeField]
	private UILabel m_styleNameLabel;

	[SerializeField]
	private UISlicedSprite m_backSprite;

	[SerializeField]
	private UISprite m_usingSprite;

	private GameObject m_eventObj;

	private string m_eventName = string.Empty;

	private GuildStyleElement m_element;

	private GuildStyleEnableInfo? m_enableInfo;

	private GuildStyleStatusInfo? m_statusInfo;

	private readonly Color32 NON_SELECT_COLOR = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);

	private readonly Color32 SELECT_COLOR = new Color32(84, byte.MaxValue, 0, 80);

	private const string NON_SELECT_SPRITE = "windowFrameBlack";

	private const string SELECT_SPRITE = "windowFrameWhite";
}
