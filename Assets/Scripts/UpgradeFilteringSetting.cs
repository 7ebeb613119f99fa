/// <summary>
/// Describes a filter for upgrade item lists and tests an ItemElement against it.
/// CheckEnableFiltering runs four checks in a fixed order: main category, sub category, equip level
/// and item level. It rejects the item at the first check that fails. A zero or ALL setting turns
/// its check off, which is what the default constructor sets. The copy constructor duplicates every
/// setting field by field.
/// </summary>
public class UpgradeFilteringSetting
{
	public enum MAIN_CATEGORY
	{
		ALL = 0,
		WEAPON = 1,
		CLOTH = 2,
	}

	/// <summary>
	/// The numbers are not contiguous because CheckSubCategory compares the int value directly with
	/// item.ItemSubKindId, so each value must equal that id.
	/// </summary>
	public enum SUB_WEAPON_CATEGORY
	{
		ALL = 0,
		SHORT_SWORD = 1,
		SWORD = 2,
		TWO_HAND_SWORD = 3,
		BLUNT = 4,
		AX = 5,
		GUN = 6,
		TWO_HAND_BOW = 7,
		CANE = 8,
		TWO_HAND_GUN = 10,
		KNUCKLE = 18,
		TWO_HAND_SPEAR = 13,
		SPEAR = 14,
		ONE_HAND_CANE = 19,
		MAGIC_TOOL = 17
	}

	public enum SUB_CLOTH_CATEGORY
	{
		ALL = 0,
		HEAD = 1,
		TOP = 2,
		BOTTOM = 3,
		SHIELD = 52
	}

	public struct MinMaxSet
	{
		public int min;

		public int max;

		public MinMaxSet(int min, int max)
		{
			this.min = min;
			this.max = max;
		}
	}

	public delegate bool CheckExec(ItemElement item);

	/// <summary>
	/// This is a struct, so the equipLevel getter returns a copy: changing fields on that copy
	/// leaves this setting unchanged.
	/// </summary>
	private MinMaxSet equipLv;

	public MAIN_CATEGORY mainCategory { get; set; }

	public SUB_WEAPON_CATEGORY weaponSubCategory { get; set; }

	public SUB_CLOTH_CATEGORY clothSubCategory { get; set; }

	public int equipMaxLevel
	{
		get
		{
			return equipLv.max;
		}
		set
		{
			equipLv.max = value;
		}
	}

	public int equipMinLevel
	{
		get
		{
			return equipLv.min;
		}
		set
		{
			equipLv.min = value;
		}
	}

	public MinMaxSet equipLevel
	{
		get
		{
			return equipLv;
		}
		set
		{
			equipLv = value;
		}
	}

	public int itemLv { get; set; }

	public UpgradeFilteringSetting()
	{
		mainCategory = MAIN_CATEGORY.ALL;
		weaponSubCategory = SUB_WEAPON_CATEGORY.ALL;
		clothSubCategory = SUB_CLOTH_CATEGORY.ALL;
		equipLv.min = 0;
		equipLv.max = 0;
		itemLv = 0;
	}

	public UpgradeFilteringSetting(UpgradeFilteringSetting set)
	{
		mainCategory = set.mainCategory;
		weaponSubCategory = set.weaponSubCategory;
		clothSubCategory = set.clothSubCategory;
		equipLv.min = set.equipLv.min;
		equipLv.max = set.equipLv.max;
		itemLv = set.itemLv;
	}

	public bool CheckEnableFiltering(ItemElement item)
	{
		if (!CheckMainCategory(item))
		{
			return false;
		}
		if (!CheckSubCategory(item))
		{
			return false;
		}
		if (!CheckEquipLevel(item))
		{
			return false;
		}
		if (!CheckItemLevel(item))
		{
			return false;
		}
		return true;
	}

	private bool CheckMainCategory(ItemElement item)
	{
		switch (mainCategory)
		{
		case MAIN_CATEGORY.ALL:
			return true;
		case MAIN_CATEGORY.WEAPON:
			return item.isWeapon;
		case MAIN_CATEGORY.CLOTH:
			return item.isArmor;
		default:
			return false;
		}
	}

	/// <summary>
	/// An item that is neither weapon nor armor fails here even when both sub categories are ALL.
	/// </summary>
	private bool CheckSubCategory(ItemElement item)
	{
		if (item.isWeapon)
		{
			if (weaponSubCategory == SUB_WEAPON_CATEGORY.ALL)
			{
				return true;
			}
			return (int)weaponSubCategory == item.ItemSubKindId;
		}
		if (item.isArmor)
		{
			if (clothSubCategory == SUB_CLOTH_CATEGORY.ALL)
			{
				return true;
			}
			return (int)clothSubCategory == item.ItemSubKindId;
		}
		return false;
	}

	private bool CheckEquipLevel(ItemElement item)
	{
		// A max of 0 turns the level filter off whatever min holds.
		if (equipLv.max == 0)
		{
			return true;
		}
		// When min equals max, only the upper bound applies: with min = max = 30, an item at equip
		// level 10 passes.
		if (equipLevel.min == equipLevel.max)
		{
			return item.equipLv <= equipLevel.max;
		}
		// Otherwise the range is inclusive at both ends: with min 10 and max 20, levels 10 through
		// 20 pass.
		if (equipLv.min > item.equipLv)
		{
			return false;
		}
		return equipLv.max >= item.equipLv;
	}

	private bool CheckItemLevel(ItemElement item)
	{
		if (itemLv == 0)
		{
			return true;
		}
		// Values of 11 or more act as one "11 and above" bucket: a setting of 15 accepts an item
		// at level 12.
		if (itemLv >= 11)
		{
			return item.itemLv >= 11;
		}
		return item.itemLv == itemLv;
	}
}
