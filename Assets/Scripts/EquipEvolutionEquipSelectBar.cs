/*
 * Shows one selectable equipment row for evolution. BarMetaData holds the inventory entry, its
 * weapon or clothing detail and its equipped and case flags. Assigning MetaData fills the wrapped
 * item bar from that data.
 */
using UnityEngine;

public class EquipEvolutionEquipSelectBar : HighlightBarBase
{
	public class BarMetaData
	{
		public InventoryListResponsePacket.Bag item_info;

		public ItemInfoWeaponResponsePacket weapon_info;

		public ItemInfoClothingResponsePacket clothing_info;

		public bool is_equipped;

		public bool is_InCase;

		/// <summary>
		/// The upgrade count from weapon info if present, otherwise from clothing info, otherwise
		/// 0.
		/// </summary>
		public int item_level
		{
			get
			{
				if (weapon_info != null)
				{
					return weapon_info.inUpgradeCount;
				}
				if (clothing_info != null)
				{
					return clothing_info.inUpgradeCount;
				}
				return 0;
			}
		}
	}

	[SerializeField]
	private ItemBarBase m_item_bar;

	private BarMetaData m_meta_data;

	public override object MetaData
	{
		get
		{
			return m_meta_data;
		}
		set
		{
			m_meta_data = (BarMetaData)value;
			// A row with no weapon or clothing info takes the empty-row branch and is shown as
			// "no select".
			if (m_meta_data.weapon_info != null || m_meta_data.clothing_info != null)
			{
				// Common item fields are set first. The weapon or clothing call then adds the
				// type-specific details.
				m_item_bar.SetItem(m_meta_data.item_info);
				if (m_meta_data.weapon_info != null)
				{
					m_item_bar.SetWeaponUniqueInfo(m_meta_data.item_info, m_meta_data.weapon_info);
				}
				else if (m_meta_data.clothing_info != null)
				{
					m_item_bar.SetClothUniqueInfo(m_meta_data.item_info, m_meta_data.clothing_info);
				}
				// A locked entry shows the key sprite and is also darkened. An equipped entry
				// shows the E mark.
				m_item_bar.KeySprite.enabled = m_meta_data.item_info.locked;
				m_item_bar.Emark.enabled = m_meta_data.is_equipped;
				if (m_meta_data.item_info.locked)
				{
					m_item_bar.ChangeDark();
				}
				if (m_meta_data.is_InCase)
				{
					// Items held in a case swap to the shared equip bar icon prefab.
					m_item_bar.SetItemIconPath("Prefab/BarElement/BarCommon/EquipItemBar");
				}
			}
			else
			{
				m_item_bar.NoItemModeAndSetText(StringTable.GetStringTable(StringTable.TableData.noSelect));
			}
		}
	}
}
