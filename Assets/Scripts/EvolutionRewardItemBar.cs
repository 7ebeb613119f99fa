/*
 * Shows one inventory bag entry as a possible evolution reward, or a placeholder row when the
 * entry is missing or unusable. SetInfo fills the labels and sprites from the bag and its
 * looked-up item element, and stores the receiver and callback name. OnClick later sends that name
 * to the receiver with this row, and the receiver reads the stored bag and element back through
 * GetData.
 */
using System;
using UnityEngine;

public class EvolutionRewardItemBar : MonoBehaviour
{
	public EvolutionRewardItemBar() { }

	[SerializeField]
	private UILabel ItemNameLabel;
	[SerializeField]
	private UILabel ItemNumLabel;
	[SerializeField]
	private UILabel ItemEffectLabel;
	[SerializeField]
	private UISprite ItemTexture;
	[SerializeField]
	private UISprite FrameTexture;
	[SerializeField]
	private UILabel ItemNumTextLabel;

	private GameObject eventReceiver;
	private string callWhenSelected;
	private InventoryListResponsePacket.Bag? bagData;
	private ItemElement element;

	private UIPanel m_panel;
	private Transform parent;
	private readonly int WINDOW_HALF_SIZE = 200;

	/// <summary>
	/// Passes the stored bag and element to res; bagData.Value throws InvalidOperationException if
	/// SetInfo got null or was never called.
	/// </summary>
	public void GetData(Action<InventoryListResponsePacket.Bag, ItemElement> res) {
		res(bagData.Value, element);
	}

	private void Start() {
		parent = GetComponent<Transform>().parent;
		// The panel comes from the grandparent, so the row expects to sit two levels under a
		// UIPanel.
		m_panel = parent.parent.GetComponent<UIPanel>();
	}

	private void Update() {
	}

	public void SetInfo(GameObject in_eventReceiver, string callName, InventoryListResponsePacket.Bag? bag) {
		eventReceiver = in_eventReceiver;
		string charaName;

		callWhenSelected = callName;
		bagData = bag;

		if (bagData.HasValue)
		{
			element = GlobalResources.GLOBAL_RESOURCES.itemData.find((int)bagData.Value.itemNo);
		}

		// A placeholder is shown when there is no bag, when itemNo has no element, or when
		// itemUniqueNo is zero or less. The count, effect and count-caption labels are hidden.
		if (!bagData.HasValue || element == null || bag.Value.itemUniqueNo <= 0)
		{
			ItemNameLabel.text = StringTable.GetStringTable(StringTable.TableData.EVOLUTION_REWARD_NONE);
			ItemTexture.atlas = AtlasResources.inst.item_atlas1;
			ItemTexture.spriteName = "itemicon_kit_016";
			FrameTexture.atlas = ItemTexture.atlas;
			FrameTexture.spriteName = "comp_frame_egg";
			ItemNumLabel.enabled = false;
			ItemEffectLabel.enabled = false;
			ItemNumTextLabel.enabled = false;

			return;
		}

		AtlasResources.inst.SetItemSpriteAtlas(ItemTexture, element.iconPath);
		FrameTexture.atlas = ItemTexture.atlas;

		// Item kinds 6 and 7 get the rainbow frame, and every other kind gets the normal frame.
		if (element.itemKind == 6 || element.itemKind == 7)
		{
			FrameTexture.spriteName = "comp_frame_rainbow";
		}
		else
		{
			FrameTexture.spriteName = "comp_frame_normal";
		}

		if (bag.HasValue)
		{
			// キャラ名を取得
			charaName = CommonUtil.GetUnlockEquipLvItemCharaName(bag.Value);

			if (charaName != string.Empty || CommonUtil.GetItemTypeEnhanced(bag.Value))
			{
				ItemNameLabel.text = "【" + element.jpName + "】";
			}
			else
			{
				ItemNameLabel.text = element.jpName;
			}
		}
		else
		{
			ItemNameLabel.text = element.jpName;
		}

		ItemNameLabel.text = element.jpName;
		ItemNumLabel.enabled = true;
		ItemEffectLabel.enabled = true;
		ItemNumTextLabel.enabled = true;
		ItemNumLabel.text = bagData.Value.itemCount.ToString();
		ItemEffectLabel.text = ItemBagUIManager.ItemEffectGet(element);
	}

	private void OnClick() {
		// A row built from a null bag sends nothing on click, but a placeholder that still holds a
		// bag does send.
		if (bagData.HasValue) {
			eventReceiver.SendMessage(callWhenSelected, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
