/// <summary>
/// Pairs an inventory bag entry with the weapon-specific or clothing-specific detail packet for
/// that item. UpgradeCnt and Exp read whichever detail packet is present.
/// </summary>
public class UpgradeItemContainer
{
	public InventoryListResponsePacket.Bag itemInfo;

	private ItemInfoWeaponResponsePacket _weaponUniqueInfo;

	private ItemInfoClothingResponsePacket _clothUniqueInfo;

	public ItemInfoWeaponResponsePacket weaponUniqueInfo
	{
		get
		{
			return _weaponUniqueInfo;
		}
		set
		{
			// Each setter clears the other packet, so setting one through these properties leaves
			// at most one in place.
			_weaponUniqueInfo = value;
			_clothUniqueInfo = null;
		}
	}

	public ItemInfoClothingResponsePacket clothUniqueInfo
	{
		get
		{
			return _clothUniqueInfo;
		}
		set
		{
			_clothUniqueInfo = value;
			_weaponUniqueInfo = null;
		}
	}

	public int UpgradeCnt
	{
		get
		{
			// When weapon info is null this falls through to the cloth info, so one of the two
			// must be assigned before reading.
			if (_weaponUniqueInfo != null)
			{
				return _weaponUniqueInfo.inUpgradeCount;
			}
			return _clothUniqueInfo.inUpgradeCount;
		}
	}

	public int Exp
	{
		get
		{
			if (_weaponUniqueInfo != null)
			{
				return _weaponUniqueInfo.Exp;
			}
			return _clothUniqueInfo.Exp;
		}
	}

	public ItemElement itemElement
	{
		get
		{
			return itemInfo.itemElement;
		}
	}

	public long UniqueNo
	{
		get
		{
			return itemInfo.itemUniqueNo;
		}
	}
}
