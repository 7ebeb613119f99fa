/*
 * Popup panel with a title, a description, a period panel and one button. Callers supply its
 * behaviour through SetAction. Clicks and the back key arrive through UiPanelControl overrides and
 * are sent on through an array of callbacks indexed by UIEventType. Awake fills every slot with an
 * empty action so that events with no callback do nothing. Init sets the fixed texts from the
 * string table.
 */
using UnityEngine;

public class WvWInformationWindow : UiPanelControl {
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_ButtonLabel;
	[SerializeField]
	private GameObject m_helpBookButton;
	[SerializeField]
	private UISprite m_BackGroundSprite;
	[SerializeField]
	private ItemDescPanel m_ItemDescPanel;
	[SerializeField]
	private WvWPeriodPanel m_PeriodPanel;

	public string TitleText
	{
		get { return m_TitleLabel.text; }
		set { m_TitleLabel.text = value; }
	}

	public string ButtonText
	{
		get { return m_ButtonLabel.text; }
		set { m_ButtonLabel.text = value; }
	}

	public bool ButtonActive
	{
		// The label's parent is used as the button object, so this shows or hides the label and
		// its button together.
		set { m_ButtonLabel.transform.parent.gameObject.SetActive (value); }
	}

	public GameObject ButtonObject
	{
		get { return m_ButtonLabel.transform.parent.gameObject; }
	}

	public bool HelpBookButtonActive
	{
		set { m_helpBookButton.SetActive (value); }
	}

	public Vector3 BackGroundScale
	{
		get { return m_BackGroundSprite.transform.localScale; }
	}

	public bool BackGroundActive
	{
		set { m_BackGroundSprite.gameObject.SetActive (value); }
	}

	public string InfoText
	{
		get { return m_ItemDescPanel.DescText; }
		set { m_ItemDescPanel.DescText = value; }
	}

	public WvWPeriodPanel PeriodPanel
	{
		get { return m_PeriodPanel; }
	}

	public bool PeriodLabelActive
	{
		set { m_PeriodPanel.gameObject.SetActive (value); }
	}

	public void Init()
	{
		m_PeriodPanel.Init ();
		TitleText = StringTable.GetStringTable (StringTable.TableData.XT_WVW_BALANCE_NEW_SERVER);
		m_ItemDescPanel.DescText = StringTable.GetStringTable (StringTable.TableData.XT_WVW_CONTRIBUTE_REWARD2);
		ButtonText = StringTable.GetStringTable (StringTable.TableData.XT_WVW_CLOSEPOPUP);
	}

	/// <summary>
	/// ENUM_COUNT is not an event; it sets the size of m_Actions, so new events must be added
	/// before it.
	/// </summary>
	public enum UIEventType
	{
		ButtonClick,
		BackKey,
		HelpBookButtonClick,
		ENUM_COUNT
	}

	/// <summary>
	/// This replaces any earlier action for the event. A null action would throw when its event
	/// next fires.
	/// </summary>
	public void SetAction (UIEventType eventType, System.Action action)
	{
		m_Actions [(int)eventType] = action;
	}

	private System.Action[] m_Actions = new System.Action[(int)UIEventType.ENUM_COUNT];

	protected override void Awake()
	{
		base.Awake ();
		// Every slot is overwritten here, so SetAction calls made before Awake are lost.
		for (int i = 0; i < m_Actions.Length; ++i)
		{
			m_Actions [i] = () => {};
		}
	}

	/// <summary>
	/// Clicks are matched by the clicked child's GameObject name, so renaming "SprButton" in the
	/// scene breaks the link. The two checks are separate ifs rather than an else-if chain.
	/// </summary>
	public override void OnChildClick (GameObject component)
	{
		string componentName = component.name;
		if (componentName == "SprButton")
		{
			m_Actions [(int)UIEventType.ButtonClick] ();
		}
		if (componentName == "")
		{
			m_Actions [(int)UIEventType.HelpBookButtonClick] ();
		}
	}

	public override void OnBackKey()
	{
		// The back key has its own slot, separate from the button action, so it must be set
		// separately.
		m_Actions [(int)UIEventType.BackKey] ();
	}
}
