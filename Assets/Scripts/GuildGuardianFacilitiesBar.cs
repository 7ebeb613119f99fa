/*
 * A scroll-list bar that stores a facility element and an experience value, shows the element's
 * name and the value followed by a fixed string in its labels, and switches its background sprite
 * and tint between selected and normal looks.
 */
using UnityEngine;

public class GuildGuardianFacilitiesBar : ScrollBarBase
{
	private GuildGuardianFacilityElement m_FacilityElem;

	private long m_ExpLong;

	[SerializeField]
	protected UISprite m_BackSprite;

	[SerializeField]
	protected UILabel m_ExpLabel;

	public GuildGuardianFacilityElement FacilityElem => m_FacilityElem;

	public long ExpLong => m_ExpLong;

	public static string ResPath
	{
		get
		{
			return Module.gwm<string>(3517245871u);
		}
	}

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
		GetPanelRange();
	}

	public void ChangeSelectColor()
	{
		m_BackSprite.spriteName = SELECT_SPRITE;
		m_BackSprite.color = SELECT_COLOR;
	}

	public void ChangeNormalColor()
	{
		m_BackSprite.spriteName = NON_SELECT_SPRITE;
		m_BackSprite.color = NON_SELECT_COLOR;
	}

	public void SetParameter(GuildGuardianFacilityElement elem, long exp)
	{
		m_FacilityElem = elem;
		m_ExpLong = exp;
		// With a null element, both fields are still overwritten, but both labels keep their
		// earlier text.
		if (m_FacilityElem != null)
		{
			m_NameLabel.text = m_FacilityElem.name;
			m_ExpLabel.text = exp + Module.gwn<string>(1263933283u);
		}
	}
}
