/*
 * Shows one gacha draw option as a button and turns it on or off. SetGachaSet picks the label text
 * and enabled state from the button's type, and ButtonEnable greys out the background and label
 * when off. Setting _GachaTarnType changes the layout. Switching into Free widens the button to
 * 600 and moves it to local x 0. Switching away sets the width back to 200 and restores the x
 * saved in Awake, so Awake must run before any switch away from Free.
 */
using UnityEngine;

public class AcShopGachaTarnButton : MonoBehaviour
{
	public enum GachaTarnType
	{
		Normal,
		Ticket,
		Free
	}

	[SerializeField]
	private UILabel m_Label;

	[SerializeField]
	private UISprite m_Background;

	[SerializeField]
	private GachaTarnType m_GachaTarnType;

	private GachaSet m_GachaSet;

	private Vector3 m_DefaultPos;

	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, byte.MaxValue);

	public GachaTarnType _GachaTarnType
	{
		get
		{
			return m_GachaTarnType;
		}
		set
		{
			SetGachaTarnType(value);
		}
	}

	public GachaSet _GachaSet
	{
		get
		{
			return m_GachaSet;
		}
	}

	private void Awake()
	{
		m_DefaultPos = base.transform.localPosition;
	}

	/// <summary>
	/// A null set is stored but leaves the label and enabled state unchanged. Ticket needs purchase
	/// and ticket availability, Normal needs purchase and coin availability, and Free needs only
	/// purchase availability.
	/// </summary>
	public void SetGachaSet(GachaSet set)
	{
		m_GachaSet = set;
		if (m_GachaSet != null)
		{
			bool flag = false;
			bool flag2 = false;
			if (m_GachaTarnType == GachaTarnType.Ticket)
			{
				m_Label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)2606), m_GachaSet.stack, m_GachaSet.price_gacha_point);
				flag2 = m_GachaSet.is_purchase_available && m_GachaSet.is_ticket_available;
				ButtonEnable(flag2);
			}
			else if (m_GachaTarnType == GachaTarnType.Normal)
			{
				m_Label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)2605), m_GachaSet.stack, m_GachaSet.price);
				flag = m_GachaSet.is_purchase_available && m_GachaSet.is_coin_available;
				ButtonEnable(flag);
			}
			else
			{
				m_Label.text = StringTable.GetStringTable((StringTable.TableData)2586);
				ButtonEnable(m_GachaSet.is_purchase_available);
			}
		}
	}

	public void ButtonEnable(bool enable)
	{
		// Disabling the collider keeps the button from receiving input; the colours only show that
		// state.
		GetComponent<Collider>().enabled = enable;
		if (enable)
		{
			m_Background.color = Color.white;
			m_Label.color = Color.white;
		}
		else
		{
			m_Background.color = OFF_BUTTON_COLOR;
			m_Label.color = OFF_BUTTON_COLOR;
		}
	}

	private void SetGachaTarnType(GachaTarnType type)
	{
		// Only a switch into or out of Free changes the layout. For example, Normal to Ticket just
		// stores the new type.
		if (m_GachaTarnType == GachaTarnType.Free)
		{
			if (type != GachaTarnType.Free)
			{
				BoxCollider componentInChildren2 = base.transform.GetComponentInChildren<BoxCollider>();
				TransformExtend.SetLocalScaleX(m_Background.transform, 200f);
				m_Label.lineWidth = 220;
				TransformExtend.SetLocalPosX(base.transform, m_DefaultPos.x);
				componentInChildren2.size = new Vector3(200f, componentInChildren2.size.y, componentInChildren2.size.z);
			}
		}
		else if (type == GachaTarnType.Free)
		{
			TransformExtend.SetLocalPosX(base.transform, 0f);
			BoxCollider componentInChildren = base.transform.GetComponentInChildren<BoxCollider>();
			TransformExtend.SetLocalScaleX(m_Background.transform, 600f);
			m_Label.lineWidth = 600;
			componentInChildren.size = new Vector3(600f, componentInChildren.size.y, componentInChildren.size.z);
		}
		// The new type is stored last, so the checks above compare against the previous type.
		m_GachaTarnType = type;
	}
}
