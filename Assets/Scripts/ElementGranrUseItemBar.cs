/*
 * Shows one inventory item as a UI row with its name, count and icon, and greys the row out when
 * no bag entry is given. Awake builds the icon under itemIconRoot, so SetInfo must run after
 * Awake. ChangeColor switches the background between a selected and an unselected look.
 */
using UnityEngine;

public class ElementGranrUseItemBar : MonoBehaviour
{
	[SerializeField]
	private UILabel m_ItemNameLabel;

	[SerializeField]
	private UILabel m_ItemNumLabel;

	[SerializeField]
	private UISprite m_ItemTexture;

	[SerializeField]
	private UISprite m_FrameTexture;

	[SerializeField]
	private UISlicedSprite m_Background;

	[SerializeField]
	private UILabel m_ItemNumTextLabel;

	[SerializeField]
	private Transform itemIconRoot;

	/// <summary>
	/// Null means there is no bag entry for this item.
	/// </summary>
	private InventoryListResponsePacket.Bag? m_Bag;

	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, byte.MaxValue);

	private ItemElement m_Element;

	private ItemIcon itemIcon;

	public InventoryListResponsePacket.Bag? Bag => m_Bag;

	public ItemElement Element => m_Element;

	private void Awake()
	{
		itemIcon = ItemIcon.Create(itemIconRoot);
	}

	public void SetInfo(InventoryListResponsePacket.Bag? in_Bag, ItemElement in_Ele)
	{
		m_Bag = in_Bag;
		m_Element = in_Ele;
		m_ItemNameLabel.text = in_Ele.jpName;
		itemIcon.SetItemInfo(in_Ele);
		// With a bag, the count comes from itemCount. Without one, the count shows 0 and the
		// labels and icon take the grey colour.
		if (in_Bag.HasValue)
		{
			m_ItemNumLabel.text = in_Bag.Value.itemCount.ToString();
		}
		else
		{
			m_ItemNumLabel.text = "0";
			m_ItemNameLabel.color = OFF_BUTTON_COLOR;
			m_ItemNumLabel.color = OFF_BUTTON_COLOR;
			itemIcon.SetColor(OFF_BUTTON_COLOR);
			m_ItemNumTextLabel.color = OFF_BUTTON_COLOR;
		}
	}

	public void ChangeColor(bool isSelect)
	{
		if (!isSelect)
		{
			m_Background.spriteName = "btn_default_04_glay";
			// Unselected uses opaque white, so the sprite shows untinted.
			m_Background.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
		}
		else
		{
			m_Background.spriteName = "pop_pybg_00";
			// Selected uses a green tint at alpha 80 of 255, about 31% opacity.
			m_Background.color = new Color32(84, byte.MaxValue, 0, 80);
		}
	}
}
