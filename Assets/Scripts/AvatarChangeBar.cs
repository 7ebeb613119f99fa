/*
 * Drives one row of an NGUI list. Awake sets a default star icon and label and hides the marks.
 * ChnageEquipMode greys the row when its item is equipped, SetRegisterMark shows one of two
 * register texts in the given colours, and NotExist swaps the row for a centered message.
 */
using UnityEngine;

public class AvatarChangeBar : MonoBehaviour
{
	public UILabel Label
	{
		get
		{
			return this.m_Label;
		}
		set
		{
			this.m_Label = value;
		}
	}

	public UISlicedSprite Icon
	{
		get
		{
			return this.m_Icon;
		}
		set
		{
			this.m_Icon = value;
		}
	}

	public UILabel EMark
	{
		get
		{
			return this.m_EMark;
		}
	}

	public ItemElement Item
	{
		get
		{
			return this.m_Item;
		}
		set
		{
			this.m_Item = value;
		}
	}

	public long UID
	{
		get
		{
			return this.m_UID;
		}
		set
		{
			this.m_UID = value;
		}
	}

	public bool IsEquip
	{
		get
		{
			return this.m_IsEquip;
		}
	}

	public UILabel Rmark
	{
		get
		{
			return this.m_RegisterMark;
		}
	}

	private void Awake()
	{
		// These defaults apply before any caller configures the row; every serialized reference
		// except the register mark is used without a null check, so each must be assigned.
		this.m_Icon.spriteName = "ui_common_ac_icon_star";
		this.m_Label.text = StringTable.GetStringTable(StringTable.TableData.RaidPresentIcon);
		this.m_EMark.enabled = false;
		this.centerLabel.enabled = false;
		// The register mark is optional on this prefab; every access checks it
		// for null.
		if (this.m_RegisterMark != null)
		{
			this.m_RegisterMark.enabled = false;
		}
	}

	/// <summary>
	/// Only the back sprite, label, icon and m_Waku change colour; EMark, the centre label and the
	/// register mark keep theirs, and the flag is read back through IsEquip.
	/// </summary>
	public void ChnageEquipMode(bool isEquip)
	{
		this.m_IsEquip = isEquip;
		if (isEquip)
		{
			this.m_BackSprite.color = Color.gray;
			this.m_Label.color = Color.gray;
			this.m_Icon.color = Color.gray;
			this.m_Waku.color = Color.gray;
		}
		else
		{
			this.m_BackSprite.color = Color.white;
			this.m_Label.color = Color.white;
			this.m_Icon.color = Color.white;
			this.m_Waku.color = Color.white;
		}
	}

	public void SetRegisterMark(bool in_enable, bool in_right, Color in_color, Color in_effectColor)
	{
		if (this.m_RegisterMark == null)
		{
			// Without a register mark on the prefab the call does nothing.
			return;
		}
		this.m_RegisterMark.enabled = in_enable;
		if (in_enable)
		{
			// in_right picks between two table strings; colours are only set when enabling, so
			// hiding the mark leaves the earlier colours in place.
			if (in_right)
			{
				this.m_RegisterMark.text = StringTable.GetStringTable(StringTable.TableData.Raid_543);
			}
			else
			{
				this.m_RegisterMark.text = StringTable.GetStringTable(StringTable.TableData.Raid_535);
			}
			this.m_RegisterMark.color = in_color;
			this.m_RegisterMark.effectColor = in_effectColor;
		}
	}

	/// <summary>
	/// Turns the row into a message-only row. Disabling the collider stops it taking input, and the
	/// register mark is hidden when present.
	/// </summary>
	public void NotExist(string str)
	{
		this.centerLabel.enabled = true;
		this.centerLabel.text = str;
		this.m_Icon.enabled = false;
		this.m_Label.enabled = false;
		this.m_EMark.enabled = false;
		this.m_Col.enabled = false;
		this.m_Waku.enabled = false;
		if (this.m_RegisterMark != null)
		{
			this.m_RegisterMark.enabled = false;
		}
	}

	[SerializeField]
	private UISlicedSprite m_Icon;

	[SerializeField]
	private UILabel m_Label;

	[SerializeField]
	private UILabel m_EMark;

	[SerializeField]
	private BoxCollider m_Col;

	[SerializeField]
	private UISprite m_BackSprite;

	[SerializeField]
	private UISprite m_Waku;

	[SerializeField]
	private UILabel m_RegisterMark;

	[SerializeField]
	private UILabel centerLabel;

	/// <summary>
	/// Set only by ChnageEquipMode; m_Item and m_UID are stored for callers and are not read within
	/// this class.
	/// </summary>
	private bool m_IsEquip;

	private ItemElement m_Item;

	private long m_UID;
}
