public partial class ItemInfo
{
	public enum SlotStateType
	{
		NoneSlot,
		AttachedSlot,
		SpaceSlot,
		LockedSlot
	}

	public long m_itemUniqueID;

	public int m_itemNo;

	public int m_itemNum;

	public string m_itemName;

	public string m_itemTexture;

	public byte m_itemKind;

	public int m_released_character_no;

	public int m_uneven_reduce;

	/// <summary>
	/// Defaults to true; only the four-argument constructor sets it to another value.
	/// </summary>
	public bool m_isLock = true;

	public ElementType m_elementType;

	public ItemInfoWeaponResponsePacket weoinResPacket;

	public ItemInfoClothingResponsePacket clothResPacket;

	private int _tradeState;

	public int tradeState
	{
		get
		{
			return _tradeState;
		}
		set
		{
			_tradeState = value;
		}
	}

	/// <summary>
	/// Reads the weapon packet first and falls back to the clothing packet, so the weapon value
	/// wins if both are set; with neither it yields 0.
	/// </summary>
	public int SlotCap
	{
		get
		{
			if (weoinResPacket != null)
			{
				return weoinResPacket.slot_cap;
			}
			if (clothResPacket != null)
			{
				return clothResPacket.slot_cap;
			}
			return 0;
		}
	}

	/// <summary>
	/// Same precedence as SlotCap, but yields null when neither packet is set, so callers must
	/// check before indexing.
	/// </summary>
	public int[] SlotItemNo
	{
		get
		{
			if (weoinResPacket != null)
			{
				return weoinResPacket.slot_item_no;
			}
			if (clothResPacket != null)
			{
				return clothResPacket.slot_item_no;
			}
			return null;
		}
	}

	public ItemInfo(long in_itemUniqueID, int in_itemNo, int in_itemNum)
	{
		m_itemUniqueID = in_itemUniqueID;
		m_itemNo = in_itemNo;
		m_itemNum = in_itemNum;
	}

	public ItemInfo(long in_itemUniqueID, int in_itemNo, int in_itemNum, bool in_isLock)
	{
		m_itemUniqueID = in_itemUniqueID;
		m_itemNo = in_itemNo;
		m_itemNum = in_itemNum;
		m_isLock = in_isLock;
	}

	public void SetInfo(ItemElement ele)
	{
		m_itemName = ele.jpName;
		m_itemTexture = ele.iconPath;
		m_itemKind = (byte)ele.itemKind;
	}

	/// <summary>
	/// Tests capacity, then attached count, then unlock count, so a slot below the attached count
	/// stays AttachedSlot even past the unlock count. With capacity 4, unlock 3 and attached 1:
	/// slot 0 is AttachedSlot, 1 and 2 SpaceSlot, 3 LockedSlot, 4 NoneSlot.
	/// </summary>
	public static SlotStateType GetSlotStateType(int slotNo, int slotCapacityNum, int slotUnLockNum, int slotAttachedItemNum)
	{
		if (slotNo >= slotCapacityNum)
		{
			return SlotStateType.NoneSlot;
		}
		if (slotNo >= slotAttachedItemNum)
		{
			if (slotNo < slotUnLockNum)
			{
				return SlotStateType.SpaceSlot;
			}
			return SlotStateType.LockedSlot;
		}
		return SlotStateType.AttachedSlot;
	}
}
