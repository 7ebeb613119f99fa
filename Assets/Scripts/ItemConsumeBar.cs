/*
 * Displays one inventory item as a selectable list bar, keeping an ItemConsumeInfo that records
 * the stack, its inventory, a work amount and an equipping flag. Data comes in three ways: SetInfo
 * from a raw bag, SetInfo from a prepared ItemConsumeInfo, or MetaData, which only stores the
 * value and marks it so LateUpdate applies it through SetInfo once per frame. SetInfoEx first
 * fills the bar synchronously and then, as a coroutine, may overwrite name, parameters and icons
 * with unique info fetched for cloth or kind-3 items. Selection and dark state are shown only
 * through sprite names, colours and the collider.
 */
using System.Collections;
using UnityEngine;

public struct ItemConsumeInfo
{
	public FullItemInfo stack;
	public InventoryType inventory_type;
	public int work_amount;
	public bool is_equipping;

	/// <summary>
	/// Starts with the whole stack as the work amount and no equipping mark; ItemConsumeBar later
	/// changes both through ItemWorkCount and EmarkVisible.
	/// </summary>
	public ItemConsumeInfo(InventoryType inventory_type, FullItemInfo stack)
	{
		this.inventory_type = inventory_type;
		this.stack = stack;
		this.work_amount = this.stack.item_amount;
		this.is_equipping = false;
	}
	/// <summary>
	/// Wraps the raw bag in a FullItemInfo and delegates, so both constructors set the fields the
	/// same way.
	/// </summary>
	public ItemConsumeInfo(InventoryType inventory_type, InventoryListResponsePacket.Bag stack) : this(inventory_type, new FullItemInfo(stack))
	{
	}
}



public class ItemConsumeBar : BarBase
{
	//data
	[SerializeField]
	private UILabel m_InventoryLabelOption;
	[SerializeField]
	private UILabel m_NameLabel;
	[SerializeField]
	private UISprite m_IconSprite;
	[SerializeField]
	private UISprite m_IconWaku;
	[SerializeField]
	private UILabel m_StackCount;
	[SerializeField]
	private UILabel m_WorkCount;
	[SerializeField]
	private UIGrid m_RankRoot;
	[SerializeField]
	private UILabel m_ParamLabel;
	[SerializeField]
	private UISprite m_BackSprite;
	[SerializeField]
	private UILabel m_Emark;
	[SerializeField]
	private UISprite m_ElementIcon;
	[SerializeField]
	private UISprite m_KeySprite;
	[SerializeField]
	private BoxCollider m_collider;

	/// <summary>
	/// Struct copy owned by this bar; property setters write back into it, so it is also where
	/// work_amount and is_equipping are updated.
	/// </summary>
	private ItemConsumeInfo m_ConsumeInfo;

	public ItemBarCommonParts CommonParts;

	/// <summary>
	/// Set by the MetaData setter and cleared in LateUpdate, so several assignments in one frame
	/// cause a single SetInfo with the last value.
	/// </summary>
	private bool metadata_seted;

	//const
	private const string NON_SELECT_SPRITE = "windowFrameBlack";
	private const string SELECT_SPRITE = "windowFrameWhite";
	private static readonly Color NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
	private static readonly Color SELECT_COLOR = new Color32(84, 255, 0, 80);
	private const string NORAML_ITEM_WAKU = "waku";
	private const string AVATER_ITEM_WAKU = "waku_blue";

	/// Propertys

	public override object MetaData
	{
		get
		{
			return this.m_ConsumeInfo;
		}
		set
		{
			// The unboxing cast throws if value is null or not an ItemConsumeInfo; the label
			// refresh is deferred to LateUpdate.
			this.m_ConsumeInfo = (ItemConsumeInfo)value;
			this.metadata_seted = true;
		}
	}

	protected string NameLabelText
	{
		get
		{
			return this.m_NameLabel.text;
		}
		set
		{
			this.m_NameLabel.text = value;
		}
	}

	protected int? ItemWorkCount
	{
		get
		{
			int result;
			if (int.TryParse(this.m_StackCount.text, out result))
			{
				return result;
			}
			return null;
		}
		// Updates the label and the stored work amount together; null clears the label and stores
		// 0, while 5 shows "5" and stores 5.
		set
		{
			this.m_WorkCount.text = ((value == null) ? string.Empty : ("" + value.Value));
			this.m_ConsumeInfo.work_amount = ((value == null) ? 0 : value.Value);
		}
	}

	protected bool EmarkVisible
	{
		get
		{
			return this.m_Emark.enabled;
		}
		// Keeps the equipping flag in the consume info matched to the mark's visibility.
		set
		{
			this.m_Emark.enabled = value;
			this.m_ConsumeInfo.is_equipping = value;
		}
	}

	private string ElementIconPath
	{
		get
		{
			// A disabled icon reads as an empty path whatever sprite name it still holds.
			if (this.m_ElementIcon.enabled)
			{
				return this.m_ElementIcon.spriteName;
			}
			return string.Empty;
		}
		set
		{
			if (this.m_ElementIcon != null)
			{
				this.m_ElementIcon.spriteName = value;
				// An empty or null path hides the icon instead of showing a blank sprite.
				this.m_ElementIcon.enabled = !string.IsNullOrEmpty(value);
			}
		}
	}

	public override bool IsSelected
	{
		get
		{
			// Selection is read back from the sprite name, so any other code that changes
			// m_BackSprite.spriteName also changes IsSelected.
			return (this.m_BackSprite.spriteName == "windowFrameWhite");
		}
		set
		{
			if (!value)
			{
				this.m_BackSprite.spriteName = "windowFrameBlack";
				this.m_BackSprite.color = NON_SELECT_COLOR;
				return;
			}
			this.m_BackSprite.spriteName = "windowFrameWhite";
			this.m_BackSprite.color = SELECT_COLOR;
		}
	}

	public bool IsDark
	{
		get
		{
			return !this.m_collider.enabled;
		}
		set
		{
			// Dark bars lose their collider, so they stop receiving collider-based hits, and every
			// label and sprite turns gray, with the Emark going dark red instead.
			this.m_collider.enabled = !value;
			if (this.m_Emark != null)
			{
				this.m_Emark.color = ((!value) ? Color.red : (Color)new Color32(128, 0, 0, 255));
			}
			if (this.m_InventoryLabelOption != null)
			{
				this.m_InventoryLabelOption.color = ((!value) ? Color.white : Color.gray);
			}
			this.m_NameLabel.color = ((!value) ? Color.white : Color.gray);
			if (this.m_ParamLabel != null)
			{
				this.m_ParamLabel.color = ((!value) ? Color.white : Color.gray);
			}
			if (this.m_WorkCount != null)
			{
				this.m_WorkCount.color = ((!value) ? Color.white : Color.gray);
			}
			if (this.m_StackCount != null)
			{
				this.m_StackCount.color = ((!value) ? Color.white : Color.gray);
			}
			this.CommonParts.ChangeColor((!value) ? Color.white : Color.gray);
			if (this.m_KeySprite != null)
			{
				this.m_KeySprite.color = ((!value) ? Color.white : Color.gray);
			}
			if (this.m_IconSprite != null)
			{
				this.m_IconSprite.color = ((!value) ? Color.white : Color.gray);
			}
			if (this.m_IconWaku != null)
			{
				this.m_IconWaku.color = ((!value) ? Color.white : Color.gray);
			}
		}
	}

	/// MonoBehaviour functions
	protected virtual void Awake()
	{
		// Passes the rank root with null before any item is shown; the hidden Emark, element icon
		// and key sprite stay off until SetInfo decides.
		this.CommonParts.GetRankIcon(this.m_RankRoot, null);
		if (this.m_Emark != null)
		{
			this.m_Emark.enabled = false;
		}
		this.ElementIconPath = string.Empty;
		if (this.m_KeySprite != null)
		{
			this.m_KeySprite.enabled = false;
		}
	}
	private void LateUpdate()
	{
		if (this.metadata_seted)
		{
			// Deferred here so MetaData can be set from anywhere in the frame and the labels are
			// rebuilt once, after Update.
			this.SetInfo(this.m_ConsumeInfo);
			this.metadata_seted = false;
		}
	}

	/// Other methods
	public void Reset()
	{
		// Clears data and texts only; selection, dark state and the icon sprite are left as they
		// were.
		this.m_ConsumeInfo = default(ItemConsumeInfo);
		if (this.m_InventoryLabelOption != null)
		{
			this.m_InventoryLabelOption.text = string.Empty;
		}
		if (this.m_StackCount != null)
		{
			this.m_StackCount.text = string.Empty;
		}
		if (this.m_WorkCount != null)
		{
			this.m_WorkCount.text = string.Empty;
		}
		this.m_NameLabel.text = string.Empty;
		if (this.m_ParamLabel != null)
		{
			this.m_ParamLabel.text = string.Empty;
		}
		this.CommonParts.Reset();
		if (this.m_ElementIcon != null)
		{
			this.m_ElementIcon.enabled = false;
		}
		if (this.m_Emark != null)
		{
			this.m_Emark.enabled = false;
		}
	}
	public IEnumerator SetInfoEx(InventoryType inventory_type, InventoryListResponsePacket.Bag bag, bool isGetUniqueInfo)
	{
		ItemElement elem = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
		// Fills the bar synchronously before any yield, so it shows the basic item data while
		// unique info is being fetched.
		this.SetInfo(inventory_type, bag);

		// 固有情報取得
		if (isGetUniqueInfo)
		{
			// The cloth check takes precedence: an item with isEquipUniqueInfo set never reaches
			// the kind-3 branch.
			if (elem.isEquipUniqueInfo)
			{
				// The callback overwrites name, parameter text, element icon and slot icon set by
				// SetInfo just above.
				yield return CommonUtil.GetClothUniqueInfo(bag, delegate (CommonUtilBase.ClothUniqueInfos uniqueInfo)
				{
					this.m_NameLabel.text = uniqueInfo.name;
					if (this.m_ParamLabel != null)
					{
						this.m_ParamLabel.text = uniqueInfo.param;
					}
					this.ElementIconPath = uniqueInfo.ElementIconPath;
					this.CommonParts.SetSlotIcon(uniqueInfo);
				});
			}
			else if (elem.itemKind == 3)
			{
				yield return CommonUtil.GetWeaponUniqueInfo(bag, delegate (CommonUtilBase.WeaponUniqueInfos uniqueInfo)
				{
					this.m_NameLabel.text = uniqueInfo.name;
					if (this.m_ParamLabel != null)
					{
						this.m_ParamLabel.text = uniqueInfo.param;
					}
					this.CommonParts.SetSlotIcon(uniqueInfo);
					this.ElementIconPath = uniqueInfo.ElementIconPath;
				});
			}
		}

		yield break;
	}
	public void SetInfo(InventoryType inventory_type, InventoryListResponsePacket.Bag bag)
	{
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
		// Reset runs first so fields the bag does not supply are left empty rather than holding
		// the previous item.
		this.Reset();
		this.m_ConsumeInfo = new ItemConsumeInfo(inventory_type, bag);
		this.CommonParts.SetInfoEx(bag);
		if (this.m_InventoryLabelOption != null)
		{
			this.m_InventoryLabelOption.text = "" + inventory_type;
		}
		this.m_NameLabel.text = itemElement.jpName;
		if (this.m_StackCount != null)
		{
			this.m_StackCount.text = "" + bag.itemCount;
		}
		if (this.m_ParamLabel != null)
		{
			this.m_ParamLabel.text = CommonUtil.FormatItemParam(itemElement);
		}
		AtlasResources.inst.SetItemSpriteAtlas(this.m_IconSprite, itemElement.iconPath);
		if (this.m_WorkCount != null)
		{
			// Shows bag.itemCount for the work count too, matching the constructor, which starts
			// work_amount at the stack amount.
			this.m_WorkCount.text = "" + bag.itemCount;
		}
		if (this.m_KeySprite != null)
		{
			this.m_KeySprite.enabled = bag.locked;
		}
		// Copies the atlas that SetItemSpriteAtlas just chose for the icon, so the frame sprite
		// name is looked up in that same atlas.
		this.m_IconWaku.atlas = this.m_IconSprite.atlas;
		this.m_IconWaku.spriteName = ((!itemElement.isAvatar) ? "waku" : "waku_blue");
		this.ElementIconPath = string.Empty;
		// Also sets is_equipping to false in the info built above.
		this.EmarkVisible = false;
	}
	public void SetInfo(ItemConsumeInfo info)
	{
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.stack.item_no);
		// Assigned before the labels so the later EmarkVisible write lands in this new info, not
		// the old one; unlike the bag overload, no Reset is done.
		this.m_ConsumeInfo = info;
		if (this.m_InventoryLabelOption != null)
		{
			this.m_InventoryLabelOption.text = "" + info.inventory_type;
		}
		this.m_NameLabel.text = CommonUtil.FormatItemName(itemElement, info.stack);
		if (this.m_StackCount != null)
		{
			this.m_StackCount.text = "" + info.stack.item_amount;
		}
		if (this.m_ParamLabel != null)
		{
			this.m_ParamLabel.text = CommonUtil.FormatItemParam(itemElement, info.stack);
		}
		AtlasResources.inst.SetItemSpriteAtlas(this.m_IconSprite, itemElement.iconPath);
		if (this.m_WorkCount != null)
		{
			// Uses the stored work_amount, which may differ from the stack amount shown above.
			this.m_WorkCount.text = "" + info.work_amount;
		}
		if (this.m_KeySprite != null)
		{
			this.m_KeySprite.enabled = info.stack.locked;
		}
		this.m_IconWaku.atlas = this.m_IconSprite.atlas;
		this.m_IconWaku.spriteName = ((!itemElement.isAvatar) ? "waku" : "waku_blue");
		this.ElementIconPath = CommonUtil.GetElementIconName(info.stack.element_item_no);
		this.EmarkVisible = info.is_equipping;
		this.CommonParts.SetInfoEx(info.stack, 0);
	}
}
