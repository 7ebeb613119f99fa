/*
 * Side menu with a title, four tab buttons, a close button and a help button. Callers supply
 * behaviour through SetAction. Clicks and the back key arrive through UiPanelControl overrides and
 * are sent on through an array of callbacks indexed by UIEventType, with every slot filled by an
 * empty action in Awake. Init sets the texts from the string table, leaves the fourth tab blank
 * and hides it. GetButtons hands the button objects to callers in a fixed order.
 */
using UnityEngine;

public class WvWLeftMenuWindow : UiPanelControl {
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_Button1Label;
	[SerializeField]
	private UILabel m_Button2Label;
	[SerializeField]
	private UILabel m_Button3Label;
	[SerializeField]
	private UILabel m_Button4Label;
	[SerializeField]
	private UILabel m_CloseButtonLabel;
	[SerializeField]
	private GameObject m_helpBookButton;
	[SerializeField]
	private UISprite m_BackGroundSprite;

	public string TitleText
	{
		get { return m_TitleLabel.text; }
		set { m_TitleLabel.text = value; }
	}

	public string Button1Text
	{
		get { return m_Button1Label.text; }
		set { m_Button1Label.text = value; }
	}

	public bool Button1Active
	{
		// Each ButtonNActive setter toggles the label's parent object, which is treated as the
		// button, so the label and the button are hidden together.
		set { m_Button1Label.transform.parent.gameObject.SetActive (value); }
	}

	public string Button2Text
	{
		get { return m_Button2Label.text; }
		set { m_Button2Label.text = value; }
	}

	public bool Button2Active
	{
		set { m_Button2Label.transform.parent.gameObject.SetActive (value); }
	}

	public string Button3Text
	{
		get { return m_Button3Label.text; }
		set { m_Button3Label.text = value; }
	}

	public bool Button3Active
	{
		set { m_Button3Label.transform.parent.gameObject.SetActive (value); }
	}

	public string Button4Text
	{
		get { return m_Button4Label.text; }
		set { m_Button4Label.text = value; }
	}

	public bool Button4Active
	{
		set { m_Button4Label.transform.parent.gameObject.SetActive (value); }
	}

	public string CloseButtonText
	{
		get { return m_CloseButtonLabel.text; }
		set { m_CloseButtonLabel.text = value; }
	}

	public GameObject CloseButtonObject
	{
		get { return m_CloseButtonLabel.transform.parent.gameObject; }
	}

	public bool HelpBookButtonActive
	{
		set { m_helpBookButton.SetActive (value); }
	}

	public bool BackGroundActive
	{
		set { m_BackGroundSprite.gameObject.SetActive (value); }
	}

	public void Init ()
	{
		TitleText = StringTable.GetStringTable (StringTable.TableData.XT_WVW_JOIN_WARRIER);
		Button1Text = StringTable.GetStringTable (StringTable.TableData.XT_WVW_MINIMAP_PLAYERINFO);
		Button2Text = StringTable.GetStringTable (StringTable.TableData.XT_WVW_MINIMAP_ALLOPPONENTS);
		Button3Text = StringTable.GetStringTable (StringTable.TableData.XT_WVW_HOWTOPLAY);
		// The fourth tab starts with no text and hidden. A caller can use it by setting
		// Button4Text and Button4Active after Init.
		Button4Text = string.Empty;
		CloseButtonText = StringTable.GetStringTable (StringTable.TableData.XT_ETC_COLLECTION_CLOSE);
		Button4Active = false;
	}

	/// <summary>
	/// ENUM_COUNT only sets the size of m_Actions, giving seven slots, so any new event must be
	/// placed before it.
	/// </summary>
	public enum UIEventType
	{
		Button1Click,
		Button2Click,
		Button3Click,
		Button4Click,
		CloseButtonClick,
		BackKey,
		HelpBookButtonClick,
		ENUM_COUNT
	}

	/// <summary>
	/// This replaces any earlier action for the event. A null action would throw when its event
	/// fires.
	/// </summary>
	public void SetAction (UIEventType eventType, System.Action action)
	{
		m_Actions [(int)eventType] = action;
	}

	private System.Action[] m_Actions = new System.Action[(int)UIEventType.ENUM_COUNT];

	/// <summary>
	/// Builds a new list on each call with five entries: tabs 1 to 4, then the close button. The
	/// fourth tab is included even while it is hidden, and the help button is not included.
	/// </summary>
	public System.Collections.Generic.List<GameObject> GetButtons()
	{
		System.Collections.Generic.List<GameObject> buttons = new System.Collections.Generic.List<GameObject>();
		buttons.Add(m_Button1Label.transform.parent.gameObject);
		buttons.Add(m_Button2Label.transform.parent.gameObject);
		buttons.Add(m_Button3Label.transform.parent.gameObject);
		buttons.Add(m_Button4Label.transform.parent.gameObject);
		buttons.Add(m_CloseButtonLabel.transform.parent.gameObject);
		return buttons;
	}

	protected override void Awake ()
	{
		// The uint counter is cast to int for indexing. Each slot is filled before base.Awake
		// runs, which also replaces any action set before Awake.
		for (uint i = 0; i < m_Actions.Length; ++i)
		{
			m_Actions [(int)i] = () => {};
		}
		base.Awake ();
	}

	public override void OnChildClick (GameObject component)
	{
		string componentName = component.name;
		// The else-if chain runs at most one action per click. The names must match the scene
		// objects' names exactly.
		if (componentName == "BtnTab1")
		{
			m_Actions [(int)UIEventType.Button1Click] ();
		}
		else if (componentName == "BtnTab2")
		{
			m_Actions [(int)UIEventType.Button2Click] ();
		}
		else if (componentName == "BtnTab3")
		{
			m_Actions [(int)UIEventType.Button3Click] ();
		}
		else if (componentName == "BtnTab4")
		{
			m_Actions [(int)UIEventType.Button4Click] ();
		}
		else if (componentName == "BtnClose")
		{
			m_Actions [(int)UIEventType.CloseButtonClick] ();
		}
		else if (componentName == "")
		{
			m_Actions [(int)UIEventType.HelpBookButtonClick] ();
		}
	}

	public override void OnBackKey()
	{
		// The back key is separate from the close button, so callers who want the same behaviour
		// must set both.
		m_Actions [(int)UIEventType.BackKey] ();
	}
}
