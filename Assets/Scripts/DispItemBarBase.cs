/*
 * Fills one item row in a list UI: name, parameter and count labels, an optional element icon, and
 * a child item icon. Rank, slot and description visuals are handed to a shared ItemBarCommonParts.
 * Awake must run first, because it creates the item icon that IconSprite, IconWaku and every icon
 * setter dereference. SetItemInfo with an element, SetShopCoinInfo and SetGachaTicketInfo call
 * Reset first, so no text from the previous row survives. The weapon and cloth variants instead
 * overwrite fields inside a callback passed to CommonUtil, either with a response packet or as a
 * coroutine the caller must iterate.
 */
using System.Collections;
using UnityEngine;

public class DispItemBarBase : MonoBehaviour
{
	private const string NML_ITEM_WAKU = "waku";

	private const string BLUE_ITEM_WAKU = "waku_blue";

	private const string FILL_SLOT_ICON = "Jewel_yellow";

	private const string EMPTY_SLOT_ICON = "Jewel_space";

	[SerializeField]
	protected UILabel m_NameLabel;

	[SerializeField]
	private UILabel m_ItemCount;

	[SerializeField]
	private UIGrid m_RankRoot;

	[SerializeField]
	private UILabel m_ParamLabel;

	[SerializeField]
	private UILabel m_SlashLabel;

	[SerializeField]
	private UISprite m_BackSprite;

	[SerializeField]
	private UISprite m_ElementIcon;

	[SerializeField]
	private GameObject m_ItemIconRoot;

	private ItemIcon m_ItemIcon;

	public ItemBarCommonParts CommonParts;

	/// <summary>
	/// Holds nine entries filled by Module calls when the class is first initialized; index 0 is
	/// string.Empty.
	/// </summary>
	public static string[] RaceIconPash = new string[9]
	{
		string.Empty,
		Module.OrtWAxSnYxenD(3554503485u),
		Module.U6D5olw1qnlt(768547869u),
		Module.OrtWAxSnYxenD(498346505u),
		Module.U6D5olw1qnlt(530929765u),
		Module.FRH0vR70SzbOX(2821940817u),
		Module.FRH0vR70SzbOX(2060578256u),
		Module.U6D5olw1qnlt(1828908625u),
		Module.rTKcCKIZfj1H3(1909924443u)
	};

	public UILabel NameLabel
	{
		get
		{
			return m_NameLabel;
		}
		set
		{
			m_NameLabel = value;
		}
	}

	/// <summary>
	/// IconSprite and IconWaku forward to m_ItemIcon, so they throw NullReferenceException until
	/// Awake has created it.
	/// </summary>
	public UISprite IconSprite
	{
		get
		{
			return m_ItemIcon.itemSprite;
		}
		set
		{
			m_ItemIcon.itemSprite = value;
		}
	}

	public UISprite IconWaku
	{
		get
		{
			return m_ItemIcon.frameSprite;
		}
		set
		{
			m_ItemIcon.frameSprite = value;
		}
	}

	public UILabel ItemCountLabel
	{
		get
		{
			return m_ItemCount;
		}
		set
		{
			m_ItemCount = value;
		}
	}

	public UILabel ParamLabel
	{
		get
		{
			return m_ParamLabel;
		}
		set
		{
			m_ParamLabel = value;
		}
	}

	public UIGrid RankIconRoot
	{
		get
		{
			return m_RankRoot;
		}
		set
		{
			m_RankRoot = value;
		}
	}

	public UISprite ElementIcon
	{
		get
		{
			return m_ElementIcon;
		}
		set
		{
			m_ElementIcon = value;
		}
	}

	public string ElementIconPath
	{
		get
		{
			return m_ElementIcon.spriteName;
		}
		set
		{
			m_ElementIcon.spriteName = value;
			// Only an empty string hides the icon; null does not equal string.Empty, so assigning
			// null still enables it.
			if (value != string.Empty)
			{
				m_ElementIcon.enabled = true;
			}
			else
			{
				m_ElementIcon.enabled = false;
			}
		}
	}

	private void Awake()
	{
		// CommonParts is dereferenced here, so it must be assigned before the object awakes.
		CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
		// The element icon starts hidden and is shown only once a setter supplies a sprite name.
		if (m_ElementIcon != null)
		{
			m_ElementIcon.enabled = false;
		}
		m_ItemIcon = ItemIcon.Create(m_ItemIconRoot.transform);
	}

	/// <summary>
	/// Puts the row into its no-item state: labels and common parts are cleared, both sprites
	/// switch to item_atlas1 with fixed sprite names, and the name comes from the string table.
	/// </summary>
	public void ItemNone()
	{
		m_ParamLabel.text = string.Empty;
		m_ItemCount.text = string.Empty;
		CommonParts.Reset();
		IconSprite.atlas = AtlasResources.inst.item_atlas1;
		IconWaku.atlas = AtlasResources.inst.item_atlas1;
		IconSprite.spriteName = Module.FRH0vR70SzbOX(1877463254u);
		IconWaku.spriteName = Module.rTKcCKIZfj1H3(861897529u);
		m_NameLabel.text = StringTable.GetStringTable(StringTable.TableData.Max);
		if (m_ElementIcon != null)
		{
			m_ElementIcon.enabled = false;
		}
	}

	public void SetItemInfo(InventoryListResponsePacket.Bag item)
	{
		// The count is written after the overload returns, because that overload clears
		// m_ItemCount as its last step.
		ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
		SetItemInfo(ele, item);
		m_ItemCount.text = item.itemCount.ToString();
	}

	public void SetItemInfo(ItemElement ele, InventoryListResponsePacket.Bag? item = default(InventoryListResponsePacket.Bag?), bool enable_pet_special = false)
	{
		Reset();
		m_ItemIcon.SetItemInfo(ele);
		m_NameLabel.text = ele.jpName;
		// With a bag, CommonParts gets the per-item data through SetInfoEx; without one, it works
		// from the element alone, and the pet flag is passed along.
		if (item.HasValue)
		{
			CommonParts.SetInfoEx(item.Value);
		}
		else
		{
			CommonParts.SetInfo(ele, enable_pet_special);
		}
		if (ele.isWeapon)
		{
			m_ParamLabel.text = string.Empty;
			m_ParamLabel.text = m_ParamLabel.text + CommonUtil.GetWeaponParamText(null, ele, null);
		}
		else if (ele.isArmor)
		{
			// Accessories count as armor here but show no parameter text.
			m_ParamLabel.text = ele.isAccessory ? string.Empty : CommonUtil.GetClothParamText(null, ele);
		}
		else
		{
			m_ParamLabel.text = string.Empty;
		}
		m_ItemCount.text = string.Empty;
	}

	public virtual void SetWeaponUniInfo(InventoryListResponsePacket.Bag item, ItemInfoWeaponResponsePacket wepPacket)
	{
		// Nothing is reset, so the count and item icon from earlier calls stay; only the name,
		// param, element icon and slot icons come from the callback.
		CommonUtil.GetWeaponUniqueInfo(item, wepPacket, delegate(CommonUtilBase.WeaponUniqueInfos info)
		{
			m_NameLabel.text = info.name;
			m_ParamLabel.text = info.param;
			if (info.ElementIconPath != string.Empty)
			{
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = info.ElementIconPath;
			}
			else
			{
				m_ElementIcon.enabled = false;
			}
			CommonParts.SetSlotIcon(info);
		}, true);
	}

	/// <summary>
	/// Does nothing until iterated, for example by StartCoroutine; the callback fills the same
	/// fields as the packet overload.
	/// </summary>
	public IEnumerator SetWeaponUniInfo(InventoryListResponsePacket.Bag item)
	{
		yield return CommonUtil.GetWeaponUniqueInfo(item, delegate(CommonUtilBase.WeaponUniqueInfos info)
		{
			m_NameLabel.text = info.name;
			m_ParamLabel.text = info.param;
			if (info.ElementIconPath != string.Empty)
			{
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = info.ElementIconPath;
			}
			else
			{
				m_ElementIcon.enabled = false;
			}
			CommonParts.SetSlotIcon(info);
		});
	}

	/// <summary>
	/// Works like the weapon version, with clothing info and its packet.
	/// </summary>
	public virtual void SetClothUniInfo(InventoryListResponsePacket.Bag item, ItemInfoClothingResponsePacket clothPacket)
	{
		CommonUtil.GetClothUniqueInfo(item, clothPacket, delegate(CommonUtilBase.ClothUniqueInfos info)
		{
			m_NameLabel.text = info.name;
			m_ParamLabel.text = info.param;
			if (info.ElementIconPath != string.Empty)
			{
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = info.ElementIconPath;
			}
			else
			{
				m_ElementIcon.enabled = false;
			}
			CommonParts.SetSlotIcon(info);
		}, true);
	}

	public IEnumerator SetClothUniInfo(InventoryListResponsePacket.Bag item)
	{
		yield return CommonUtil.GetClothUniqueInfo(item, delegate(CommonUtilBase.ClothUniqueInfos info)
		{
			m_NameLabel.text = info.name;
			m_ParamLabel.text = info.param;
			if (info.ElementIconPath != string.Empty)
			{
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = info.ElementIconPath;
			}
			else
			{
				m_ElementIcon.enabled = false;
			}
			CommonParts.SetSlotIcon(info);
		});
	}

	public void SetItemDescInfo(ItemDescription.ItemDescInfo info, ItemElement ele)
	{
		m_NameLabel.text = info.name;
		// An accessory's parameter is blanked in info before it is displayed.
		if (ele != null && ele.isAccessory)
		{
			info.param = string.Empty;
		}
		m_ParamLabel.text = info.param;
		// A null element hides the icon, but null is still passed to SetItemInfo on the next step.
		if (ele != null)
		{
			m_ItemIcon.SetIconEnable(true);
		}
		else
		{
			m_ItemIcon.SetIconEnable(false);
		}
		m_ItemIcon.SetItemInfo(ele);
		CommonParts.SetDescription(info);
		// Both null and empty names hide the icon here, unlike the ElementIconPath setter.
		if (!string.IsNullOrEmpty(info.attIconName))
		{
			m_ElementIcon.enabled = true;
			m_ElementIcon.spriteName = info.attIconName;
		}
		else
		{
			m_ElementIcon.enabled = false;
		}
	}

	/// <summary>
	/// The item icon is left as it is; each caller replaces it after this returns.
	/// </summary>
	private void Reset()
	{
		m_NameLabel.text = string.Empty;
		m_ParamLabel.text = string.Empty;
		m_ItemCount.text = string.Empty;
		CommonParts.Reset();
		if (m_ElementIcon != null)
		{
			m_ElementIcon.enabled = false;
		}
	}

	/// <summary>
	/// The count uses int.ToString, so a negative num shows with its sign.
	/// </summary>
	public void SetShopCoinInfo(int num)
	{
		Reset();
		m_NameLabel.text = StringTable.GetStringTable(StringTable.TableData.maxrb);
		m_ItemCount.text = num.ToString();
		m_ItemIcon.SetMagicStone();
	}

	public void SetGachaTicketInfo(int num)
	{
		Reset();
		m_NameLabel.text = StringTable.GetStringTable(StringTable.TableData.maxrc);
		m_ItemCount.text = num.ToString();
		m_ItemIcon.SetGachaTicket();
	}

	public void SetItemIcon(ItemElement item)
	{
		m_ItemIcon.SetItemInfo(item);
	}

	public void SetItemIconEnable(bool isEnable)
	{
		m_ItemIcon.SetIconEnable(isEnable);
	}

	public void SetItemIconPath(string path)
	{
		m_ItemIcon.SetIcon(path);
	}
}
