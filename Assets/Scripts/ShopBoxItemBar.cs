/*
 * Fills one shop box row from a ShopBoxItemInfo: setting ShopItemInfo copies the element's count,
 * name or pet icon, effect text, rank and slot into the widgets, or calls SetOffMode to show an
 * empty "no item" row when there is no element. Awake has to run before the setter, because it
 * creates the item icon and rank icons that the setter uses.
 */
using UnityEngine;

public class ShopBoxItemBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_ItemNameLabel;

	[SerializeField]
	private UILabel m_ItemNumLabel;

	[SerializeField]
	private UILabel m_ItemEffectLabel;

	[SerializeField]
	private UISprite m_Background;

	[SerializeField]
	private UIGrid m_RankRoot;

	[SerializeField]
	private UISprite m_ElementIcon;

	[SerializeField]
	private Transform m_ItemIconRoot;

	private ShopBoxWindow.ShopBoxItemInfo m_ShopItemInfo;

	private int m_ItemRank;

	/// <summary>
	/// True after SetOffMode runs, and false once an element is assigned.
	/// </summary>
	private bool m_IsOffMode;

	protected ItemBarCommonParts CommonParts = new ItemBarCommonParts();

	private ItemIcon m_itemIcon;

	public UILabel ItemNameLabel
	{
		get
		{
			return this.m_ItemNameLabel;
		}
	}

	public ShopBoxWindow.ShopBoxItemInfo ShopItemInfo
	{
		get
		{
			return this.m_ShopItemInfo;
		}
		set
		{
			this.m_ShopItemInfo = value;
			ItemElement element = this.m_ShopItemInfo.element;
			// Only a non-null element fills the row. A null element falls through to SetOffMode
			// instead.
			if (this.m_ShopItemInfo.element != null)
			{
				this.m_IsOffMode = false;
				if (this.m_ShopItemInfo.item_count > 0)
				{
					this.m_ItemNumLabel.text = this.m_ShopItemInfo.item_count.ToString();
				}
				// The count and effect labels are switched on here only when mail_id is positive.
				// Otherwise they keep whatever enabled state they had before.
				if (this.m_ShopItemInfo.mail_id > 0L)
				{
					this.m_ItemNumLabel.enabled = true;
					this.m_ItemEffectLabel.enabled = true;
				}
				string elementIconName = string.Empty;
				// Pet items look up their pet data through generalValue1 to draw the icon, and
				// this branch leaves the name label unchanged.
				if (element.isPet)
				{
					elementIconName = element.GetFixElementIconPath();
					if (!string.IsNullOrEmpty(elementIconName))
					{
						this.m_ElementIcon.enabled = true;
						this.m_ElementIcon.spriteName = elementIconName;
					}
					else
					{
						this.m_ElementIcon.enabled = false;
					}
					PetsElement petsElement = GlobalResources.GLOBAL_RESOURCES.petsData.find(((ItemElementBase)element).generalValue1);
					if (petsElement != null)
					{
						this.m_itemIcon.SetPetIcon(petsElement);
					}
				}
				else
				{
					this.m_itemIcon.SetItemInfo(element);
					this.m_ItemNameLabel.text = ((ItemElementBase)element).jpName;
				}
				this.m_ItemEffectLabel.text = ItemBagUIManager.ItemEffectGet(element);
				this.m_RankRoot.gameObject.SetActive(true);
				this.CommonParts.SetInfo(element, true);
				this.CommonParts.SetSlotIcon((int)((ItemElementBase)element).slot_cap, 0);
			}
			else
			{
				this.SetOffMode();
			}
		}
	}

	public bool IsOffMode
	{
		get
		{
			return this.m_IsOffMode;
		}
	}

	private void Awake()
	{
		this.CommonParts.GetRankIcon(this.m_RankRoot);
		this.m_itemIcon = ItemIcon.Create(this.m_ItemIconRoot);
	}

	public void ChangeColor(bool isSelect)
	{
		if (isSelect)
		{
			// The selected frame gets a translucent tint. The default state restores opaque white.
			this.m_Background.spriteName = "icon_frame_selected";
			((UIWidget)this.m_Background).color = new Color32(84, byte.MaxValue, 0, 80);
		}
		else
		{
            this.m_Background.spriteName = "icon_frame_default";
			((UIWidget)this.m_Background).color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		}
	}

	/// <summary>
	/// Hides the count, effect, element icon and rank widgets, shows the no-item name and icon, and
	/// marks the row as off.
	/// </summary>
	public void SetOffMode()
	{
		this.ChangeColor(false);
		this.m_ItemNameLabel.text = StringTable.GetStringTable(StringTable.TableData.NoItem);
		this.m_itemIcon.SetNonItemIcon();
		this.m_ItemNumLabel.enabled = false;
		this.m_ItemEffectLabel.enabled = false;
		this.m_ElementIcon.enabled = false;
		this.m_RankRoot.gameObject.SetActive(false);
		this.m_IsOffMode = true;
	}
}
