/*
 * Shows one item row in a selection list: SetItem fills the labels, icon and an ItemInfo from the
 * item data, and ChangeSelected switches the background between its selected and unselected look.
 */
using UnityEngine;

public class SlotItemBar : MonoBehaviour {
	[SerializeField]
	private UILabel m_itemNameLabel;
	[SerializeField]
	private UILabel m_itemEffectLabel;
	[SerializeField]
	private UISprite m_itemTextureSprite;
	[SerializeField]
	private UISprite m_backGroundSprite;

	// インスタンス
	private SlotItemSelectExec m_slotItemSelectExec;

	private int m_barIndex;

	private ItemInfo m_itemInfo;

	/// <summary>
	/// Translucent green tint used only together with the "bg_item3" selected background.
	/// </summary>
	private readonly Color32 SELECT_COLOR = new Color32(0x54, 0xff, 0x00, 0x80);

	public void SetSlotSelectExec(SlotItemSelectExec slotItemSelectExec, int barIndex) {
		m_slotItemSelectExec = slotItemSelectExec;
		m_barIndex = barIndex;
	}

	/// <summary>
	/// Returns false and leaves the bar's current contents untouched when the item number has no
	/// entry in the item data.
	/// </summary>
	public bool SetItem(int itemNo) {
		ItemElement elem = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
		
		if(elem == null) {
			return false;
		}
		
		m_itemInfo = new ItemInfo(0L, itemNo, 0);
		m_itemInfo.m_itemNo = itemNo;
		m_itemInfo.m_itemName = elem.jpName;
		m_itemInfo.m_itemKind = (byte)elem.itemKind;
		m_itemInfo.m_itemTexture = elem.iconPath;

		m_itemNameLabel.text = elem.jpName;
		m_itemEffectLabel.text = string.Empty;

		AtlasResources.inst.SetItemSpriteAtlas(m_itemTextureSprite, elem.iconPath);

		// Only the sprite is reset here; the colour stays whatever ChangeSelected last set.
		m_backGroundSprite.spriteName = "bg_item2";
		return true;
	}

	public int GetBarIndex() {
		return m_barIndex;
	}
	public ItemInfo GetItemInfo() {
		return m_itemInfo;
	}

	/// <summary>
	/// Passing false restores both sprite and white colour.
	/// </summary>
	public void ChangeSelected(bool isSelect) {
		if(isSelect) {
			m_backGroundSprite.spriteName = "bg_item3";
			m_backGroundSprite.color = SELECT_COLOR;
		} else {
			m_backGroundSprite.spriteName = "bg_item2";
			m_backGroundSprite.color = Color.white;
		}
	}
}
