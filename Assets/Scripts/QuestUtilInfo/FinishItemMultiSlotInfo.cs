/*
 * Holds the candidate items for one quest target: its ItemElement master data plus the matching
 * stacks from the bag and garage inventory lists, with read-only shortcuts to the element's name,
 * icon, kind and equipment flags. BagUniqueInfo wraps one such stack with its per-item weapon or
 * cloth details and links back to this parent object. Callers fill BagUniqueInfoList afterwards
 * through its setter. ToString turns the target and every stack's unique number into one string.
 */
using System.Collections.Generic;

namespace QuestUtilInfo
{
	public class FinishItemMultiSlotInfo
	{
		private QuestTargetInfo m_target;
		private ItemElement m_itemElement;
		private List<InventoryListResponsePacket.Bag> m_bag_items;
		private List<InventoryListResponsePacket.Bag> m_garage_items;
		private List<FinishItemMultiSlotInfo.BagUniqueInfo> m_bagUniqueInfo;
		/// <summary>
		/// The unique-info list is not built here, so it stays null until BagUniqueInfoList is
		/// assigned.
		/// </summary>
		public FinishItemMultiSlotInfo(QuestTargetInfo _target, ItemElement _itemElement, List<InventoryListResponsePacket.Bag> _bag_items, List<InventoryListResponsePacket.Bag> _garage_items)
		{
			this.m_target = _target;
			this.m_itemElement = _itemElement;
			this.m_bag_items = _bag_items;
			this.m_garage_items = _garage_items;
		}
		public ItemElement ItemElement
		{
			get
			{
				return this.m_itemElement;
			}
		}
		public List<InventoryListResponsePacket.Bag> BagItems
		{
			get
			{
				return this.m_bag_items;
			}
		}
		public List<InventoryListResponsePacket.Bag> GarageItems
		{
			get
			{
				return this.m_garage_items;
			}
		}
		public List<FinishItemMultiSlotInfo.BagUniqueInfo> BagUniqueInfoList
		{
			get
			{
				return this.m_bagUniqueInfo;
			}
			set
			{
				this.m_bagUniqueInfo = value;
			}
		}
		public string ItemName
		{
			get
			{
				return this.m_itemElement.jpName;
			}
		}
		public string IconPath
		{
			get
			{
				return this.m_itemElement.iconPath;
			}
		}
		public byte ItemKind
		{
			get
			{
				return (byte)this.m_itemElement.itemKind;
			}
		}
		public bool isWeapon
		{
			get
			{
				return this.m_itemElement.isWeapon;
			}
		}
		public bool isArmor
		{
			get
			{
				return this.m_itemElement.isArmor;
			}
		}
		public bool isAvatar
		{
			get
			{
				return this.m_itemElement.isAvatarWeapon || this.m_itemElement.isAvatarArmor;
			}
		}
		public bool isEquip
		{
			get
			{
				// This is true for regular weapons or armor and for either avatar kind, so any one
				// of the four element flags marks the item as equipment.
				return this.isWeapon || this.isArmor || this.isAvatar;
			}
		}
		public override string ToString()
		{
			string text = string.Empty;
			// The text starts with the target's string and a separator, then adds one entry per
			// bag stack and one per garage stack. Each unique number sits between prefix and
			// suffix strings fetched by key from Module. Both lists must be non-null, because
			// foreach runs on them directly.
			text = text + this.m_target.ToString() + Module.gwl<string>(2839202155u);
			foreach (InventoryListResponsePacket.Bag current in this.m_bag_items)
			{
				string str = text;
				text = str + Module.gwl<string>(596337772u) + current.itemUniqueNo + Module.gwo<string>(1283031023u);
			}
			foreach (InventoryListResponsePacket.Bag current2 in this.m_garage_items)
			{
				string str = text;
				text = str + Module.gwo<string>(2420549149u) + current2.itemUniqueNo + Module.gwo<string>(1283031023u);
			}
			return text;
		}
		/// <summary>
		/// Represents one concrete stack among the parent's candidates. It keeps together its bag
		/// entry, item info, garage flag, weapon or cloth unique details and description, and
		/// BaseInfo points back to the owning FinishItemMultiSlotInfo.
		/// </summary>
		public class BagUniqueInfo
		{
			public FinishItemMultiSlotInfo BaseInfo;
			public InventoryListResponsePacket.Bag BagItem;
			public ItemInfo BagItemInfo;
			public bool isGarage;
			public CommonUtilBase.WeaponUniqueInfos weaponUniqueInfo;
			public CommonUtilBase.ClothUniqueInfos clothUniqueInfo;
			public ItemDescription.ItemDescInfo descInfo;
			public BagUniqueInfo(FinishItemMultiSlotInfo _baseInfo, InventoryListResponsePacket.Bag _bagItem, ItemInfo _bagItemInfo, bool _isGarage, CommonUtilBase.WeaponUniqueInfos _weaponUniqueInfo, CommonUtilBase.ClothUniqueInfos _clothUniqueInfo, ItemDescription.ItemDescInfo _descInfo)
			{
				this.BaseInfo = _baseInfo;
				this.BagItem = _bagItem;
				this.BagItemInfo = _bagItemInfo;
				this.isGarage = _isGarage;
				this.weaponUniqueInfo = _weaponUniqueInfo;
				this.clothUniqueInfo = _clothUniqueInfo;
				this.descInfo = _descInfo;
			}
			public long UniqueID
			{
				get
				{
					// UniqueID, Locked and ItemCount read straight through BagItem, so BagItem
					// must be non-null before any of them is used.
					return this.BagItem.itemUniqueNo;
				}
			}
			public bool Locked
			{
				get
				{
					return this.BagItem.locked;
				}
			}
			public int ItemCount
			{
				get
				{
					return this.BagItem.itemCount;
				}
			}
			public string ElementIconPath
			{
				get
				{
					// Weapon details take priority over cloth details, and when neither packet is
					// present an empty path is returned.
					if (this.weaponUniqueInfo.wepPacket != null)
					{
						return this.weaponUniqueInfo.ElementIconPath;
					}
					if (this.clothUniqueInfo.clothPacket != null)
					{
						return this.clothUniqueInfo.ElementIconPath;
					}
					return string.Empty;
				}
			}
			public int[] SlotItemNo
			{
				get
				{
					// Slot data is read from the weapon response first and then from the cloth
					// one. A null BagItemInfo, or one with neither packet, yields null.
					if (this.BagItemInfo != null)
					{
						if (this.BagItemInfo.weoinResPacket != null)
						{
							return this.BagItemInfo.weoinResPacket.slot_item_no;
						}
						if (this.BagItemInfo.clothResPacket != null)
						{
							return this.BagItemInfo.clothResPacket.slot_item_no;
						}
					}
					return null;
				}
			}
			public int SlotCap
			{
				get
				{
					if (this.BagItemInfo != null)
					{
						if (this.BagItemInfo.weoinResPacket != null)
						{
							return this.BagItemInfo.weoinResPacket.slot_cap;
						}
						if (this.BagItemInfo.clothResPacket != null)
						{
							return this.BagItemInfo.clothResPacket.slot_cap;
						}
					}
					// A capacity of zero is returned when there is no weapon or cloth response to
					// read slot data from.
					return 0;
				}
			}
			public int SlotCnt
			{
				get
				{
					if (this.BagItemInfo != null)
					{
						if (this.BagItemInfo.weoinResPacket != null)
						{
							return this.BagItemInfo.weoinResPacket.slot_cnt;
						}
						if (this.BagItemInfo.clothResPacket != null)
						{
							return this.BagItemInfo.clothResPacket.slot_cnt;
						}
					}
					// This follows the same weapon-then-cloth order as SlotCap and falls back to
					// 0.
					return 0;
				}
			}
		}
	}
}
