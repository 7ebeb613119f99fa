/*
 * Shows a party member's name and, once a name is showing, rescales the HP and SP bar sprites
 * every frame from the rates in the member info that SetInfo or BarUpdate stored.
 */
using UnityEngine;

public class MemberStatusBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_PlayerName;

	[SerializeField]
	private UISprite m_HpBarBody;

	[SerializeField]
	private UISprite m_SpBarBody;

	private float baseHpBarWidth = 160f;
	private float baseSpBarWidth = 160f;

	private float hpBarWidth = 160f;
	private float spBarWidth = 160f;
	private PartyMemberInfo myInfo;

	private bool visible = false;
	/// <summary>
	/// Setting this activates or deactivates the whole object hierarchy, not just this component.
	/// </summary>
	public bool Visible
	{
		get
		{
			return visible;
		}
		set
		{
			visible = value;
			CommonUtilBase.SetActiveRecursively(gameObject, visible);
		}
	}

	public void SetInfo(PartyMemberInfo in_info)
	{
		myInfo = in_info;
		m_PlayerName.text = myInfo.name;
		
	}
	
	public void BarUpdate(PartyMemberInfo in_info)
	{
		myInfo = in_info;
		BarCalc();
	}
	
	void Update()
	{
		// A non-empty name label stands for SetInfo having stored info, so BarCalc has data to
		// read.
		if (m_PlayerName.text != string.Empty)
		{
			BarCalc();
		}
	}

	private void BarCalc()
	{
		float _sp_rate = myInfo.mpRate;
		float _hp_rate = myInfo.hpRate;

		Vector3 _pos = m_HpBarBody.transform.localScale;
		Vector3 _scale = m_HpBarBody.transform.localScale;
		_scale.x = baseHpBarWidth;
		m_HpBarBody.transform.localScale = _scale;
		// The bar's length is its width times the rate; for example, an hpRate of 0.5 gives an x
		// scale of 160 * 0.5 = 80, and the y and z scale stay as they were.
		_pos.x = hpBarWidth * _hp_rate;
		m_HpBarBody.transform.localScale = _pos;

		_scale = m_SpBarBody.transform.localScale;
		_scale.x = baseSpBarWidth;
		m_SpBarBody.transform.localScale = _scale;
		_pos = m_SpBarBody.transform.localScale;
		// The SP bar is driven by mpRate.
		_pos.x = spBarWidth * _sp_rate;
		m_SpBarBody.transform.localScale = _pos;
	}
}
