/// <summary>
/// Static helpers that read item definitions from the global item table. They classify weapons by
/// category, two-handedness and dual-wield pairing, and decide whether a recovery item may be used
/// given whether HP and SP are already full. Both public recovery checks delegate to one private
/// classifier returning a UseRecoveryItemState. The pop-up variant also turns a blocked state into
/// a formatted message shown in the gain-item window.
/// </summary>
public class ItemUtil
{
	private enum UseRecoveryItemState
	{
		OK,
		HPMAX,
		SPMAX,
		HP_SPMAX
	}

	public static byte GetWeaponCategory(int itemNo)
	{
		// Fallback when the item number is not in the table is the first weapon category entry's
		// number, unlike GetLeftWeaponCategory, which falls back to 0.
		byte result = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.elements[0].weaponCategoryNo;
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
		if (itemElement != null)
		{
			result = itemElement.itemsubKind;
		}
		return result;
	}

	public static byte GetLeftWeaponCategory(int itemNo)
	{
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
		if (itemElement == null)
		{
			return 0;
		}
		return itemElement.itemsubKind;
	}

	public static bool IsTwoHandWeapon(byte weaponCate)
	{
		// The byte is reinterpreted as a NewItemSubKind. The ten listed kinds plus CROSS_BOW count
		// as two-handed; any other value, including unknown ones, returns false.
		ItemElementBase.NewItemSubKind newItemSubKind = (ItemElementBase.NewItemSubKind)weaponCate;
		switch (newItemSubKind)
		{
		case ItemElementBase.NewItemSubKind.TWO_HAND_SWORD:
		case ItemElementBase.NewItemSubKind.TWO_HAND_AXE:
		case ItemElementBase.NewItemSubKind.TWO_HAND_BLUNT:
		case ItemElementBase.NewItemSubKind.SPEAR:
		case ItemElementBase.NewItemSubKind.BOW:
		case ItemElementBase.NewItemSubKind.MASTER_RIFLE:
		case ItemElementBase.NewItemSubKind.HIGH_RIFLE:
		case ItemElementBase.NewItemSubKind.SLING:
		case ItemElementBase.NewItemSubKind.RUNE_SAX:
		case ItemElementBase.NewItemSubKind.RUNE_SPEAR:
			return true;
		default:
			if (newItemSubKind != ItemElementBase.NewItemSubKind.CROSS_BOW)
			{
				return false;
			}
			return true;
		}
	}

	public static byte GetDualType(int _equipWeaponR, int _equipWeaponL)
	{
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(_equipWeaponR);
		ItemElement itemElement2 = GlobalResources.GLOBAL_RESOURCES.itemData.find(_equipWeaponL);
		byte t = 0;
		// Both hands must hold items that are found, in a weapon category and dual-equippable,
		// otherwise 0 is returned.
		if (itemElement == null || !itemElement.isWeaponCategory || !itemElement.dualEquip)
		{
			return t;
		}
		if (itemElement2 == null || !itemElement2.isWeaponCategory || !itemElement2.dualEquip)
		{
			return t;
		}
		// Pairs are tested in this order and the first kind both weapons share wins; a valid pair
		// sharing none of these kinds, e.g. a sword with an axe, falls through to 6.
		if (itemElement.isShortSword && itemElement2.isShortSword)
		{
			t = 1;
		}
		else if (itemElement.isSword && itemElement2.isSword)
		{
			t = 2;
		}
		else if (itemElement.isAxe && itemElement2.isAxe)
		{
			t = 3;
		}
		else if (itemElement.isBlunt && itemElement2.isBlunt)
		{
			t = 4;
		}
		else if (itemElement.isGun && itemElement2.isGun)
		{
			t = 5;
		}
		else if (itemElement.isKnuckle && itemElement2.isKnuckle)
		{
			t = 7;
		}
		else if (itemElement.isMagicTool && itemElement2.isMagicTool)
		{
			t = 8;
		}
		else if (itemElement.isSpear && itemElement2.isSpear)
		{
			t = 9;
		}
		else if (itemElement.isOneHandCane && itemElement2.isOneHandCane)
		{
			t = 10;
		}
		else
		{
			t = 6;
		}
		return t;
	}

	public static bool UseCheckRecoveryItem(ItemElement itemEle, bool isHPMax, bool isSPMax)
	{
		return UseCheckRecoveryItem(itemEle, ref isHPMax, ref isSPMax) == UseRecoveryItemState.OK;
	}

	public static bool UseCheckRecoveryItemWithPopUp(ItemElement itemEle, bool isHPMax, bool isSPMax)
	{
		UseRecoveryItemState useRecoveryItemState = UseCheckRecoveryItem(itemEle, ref isHPMax, ref isSPMax);
		if (useRecoveryItemState == UseRecoveryItemState.OK)
		{
			return true;
		}
		string message = string.Empty;
		string format = StringTable.GetStringTable(StringTable.TableData.MES_MESSAGE_327);
		string statNames;
		switch (useRecoveryItemState)
		{
		case UseRecoveryItemState.HPMAX:
			message = string.Format(format, StringTable.GetStringTable(StringTable.TableData.MES_MESSAGE_1288));
			break;
		case UseRecoveryItemState.SPMAX:
			message = string.Format(format, StringTable.GetStringTable(StringTable.TableData.MES_MESSAGE_1289));
			break;
		case UseRecoveryItemState.HP_SPMAX:
			// Both stat names are joined with the literal "<separator>" text and passed as the
			// format's single argument, as the other cases pass one name.
			statNames = StringTable.GetStringTable(StringTable.TableData.MES_MESSAGE_1288) + "<separator>" + StringTable.GetStringTable(StringTable.TableData.MES_MESSAGE_1289);
			message = string.Format(format, statNames);
			break;
		}
		// Reached only for a blocked state; the message is shown and then false is reported to the
		// caller.
		GainItemWindow.ShowGainItemWindow(message, true);
		return false;
	}

	private static UseRecoveryItemState UseCheckRecoveryItem(ItemElement itemEle, ref bool isHPMax, ref bool isSPMax)
	{
		// Null items and items that are not usable recovery items are never blocked here.
		if (itemEle == null || !itemEle.isUseItem || !itemEle.isRecoveryItem)
		{
			return UseRecoveryItemState.OK;
		}
		bool restoresHP = itemEle.adjustHP > 0;
		bool restoresSP = itemEle.adjustSP > 0;
		// A stat blocks use only when the item restores it and it is already full; e.g. adjustHP
		// 50 with isHPMax true makes hpCanRecover false.
		bool hpCanRecover = !(restoresHP && isHPMax);
		bool spCanRecover = !(restoresSP && isSPMax);
		// An item restoring both stats stays usable while either stat can still rise; only both
		// being full gives HP_SPMAX.
		if (restoresHP && restoresSP)
		{
			if (!hpCanRecover && !spCanRecover)
			{
				return UseRecoveryItemState.HP_SPMAX;
			}
			return UseRecoveryItemState.OK;
		}
		// For a single-stat item, HP is checked before SP; an item restoring neither stat reaches
		// OK.
		if (!hpCanRecover)
		{
			return UseRecoveryItemState.HPMAX;
		}
		if (!spCanRecover)
		{
			return UseRecoveryItemState.SPMAX;
		}
		return UseRecoveryItemState.OK;
	}
}
