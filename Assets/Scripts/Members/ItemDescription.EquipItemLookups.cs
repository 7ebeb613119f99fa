using System.Collections;

public static partial class ItemDescription
{
	/// <summary>The fixed element of the item type (null when it has none).</summary>
	static ItemElementFixEquipElement GetEquipExtraStatus(ItemElement item)
	{
		return item.GetFixEquipElement();
	}

	static ItemElementFixEquipElement GetFixEquipElement(ItemElement item)
	{
		return item.GetFixEquipElement();
	}

	static ElementType GetFixEquipElementType(ItemElementFixEquipElement fixEquip)
	{
		return fixEquip.elementType;
	}

	/// <summary>Icon sprite of the item type's fixed element; empty when it has none.</summary>
	static string GetFixEquipIconName(ItemElement item)
	{
		return item.GetFixElementIconPath();
	}

	static bool IsAccessoryItem(ItemElement item)
	{
		return item != null && item.isAccessory;
	}

	static ItemLevelElement FindItemLevel(ItemLevelData data, int level)
	{
		return data.find(level);
	}

	/// <summary>Experience the armour holds toward its next upgrade level.</summary>
	static int GetItemExp(ItemInfoClothingResponsePacket packet)
	{
		return packet.Exp;
	}

	/// <summary>Stocked experience of an Astra item as a whole percentage of its level's stock.</summary>
	static int CalcAstraStockExpPer(ItemAstraStockExpData data, int itemLv, int exp)
	{
		return data.GetStockExpPercent(itemLv, exp);
	}

	// Requests of the weapon description, as the armour description sends them.
	static RequestPacket _ItemInfoWeaponRequest(long item_uid)
	{
		return new ItemInfoRequestPacket(item_uid);
	}

	static RequestPacket _AuctionItemInfoWeaponRequest(long item_uid)
	{
		return new AuctionItemDetailRequest(item_uid);
	}

	static RequestPacket _EquipListRequest()
	{
		return new EquipListRequestPacket();
	}

	/// <summary>
	/// Hands dst the item number of the equipped item equip_uid (looked up in the bag), the item the
	/// description compares with; dst is not called when nothing is equipped there or the item
	/// described is that item itself.
	/// </summary>
	public static IEnumerator GetCompareEquip(System.Action<int> dst, long item_uid, long equip_uid, bool isAuctionItem)
	{
		if (equip_uid == 0 || (!isAuctionItem && equip_uid == item_uid))
		{
			yield break;
		}
		InventoryListResponsePacket.Bag[] bags = null;
		yield return CommonApi.GetInventoryItemListStart(list => { bags = list.inBag; });
		if (bags == null)
		{
			yield break;
		}
		foreach (InventoryListResponsePacket.Bag bag in bags)
		{
			if (bag.itemUniqueNo == equip_uid)
			{
				dst(bag.itemNo);
				yield break;
			}
		}
	}

	static bool isWeapon(ItemElement item)
	{
		return item != null && item.isWeapon;
	}

	static bool isArmor(ItemElement item)
	{
		return item != null && item.isArmor;
	}

	/// <summary>The explanation text of the item.</summary>
	static string getItemExplanation(ItemElement item)
	{
		return item == null ? string.Empty : item.jpDescription;
	}

	/// <summary>The first value of the named constant as a number; null when it is missing or not a number.</summary>
	static int? getConstValue(ConstData data, string name)
	{
		ConstElement element = data.Find(name);
		int value;
		if (element == null || element.value == null || element.value.Length == 0 || !int.TryParse(element.value[0], out value))
		{
			return null;
		}
		return value;
	}

	/// <summary>A copy of the numbers (an empty array for none).</summary>
	static int[] getIntArray(int[] values)
	{
		return values == null ? new int[0] : (int[])values.Clone();
	}

	/// <summary>A weapon detail with every field zero and no slot items, filled in by the caller.</summary>
	static ItemInfoWeaponResponsePacket getZeroItemInfoWeaponResponsePacket()
	{
		ItemInfoWeaponResponsePacket packet = new ItemInfoWeaponResponsePacket();
		packet.slot_item_no = new int[0];
		return packet;
	}

	/// <summary>An armour detail with every field zero and no slot items, filled in by the caller.</summary>
	static ItemInfoClothingResponsePacket getZeroItemInfoClothingResponsePacket()
	{
		ItemInfoClothingResponsePacket packet = new ItemInfoClothingResponsePacket();
		packet.slot_item_no = new int[0];
		return packet;
	}

	/// <summary>An item status with no status-up entries, filled in by the caller.</summary>
	static GetItemStatusResponse getZeroGetItemStatusResponse()
	{
		GetItemStatusResponse status = new GetItemStatusResponse();
		status.statusup_infoS = new ItemStatusInfo[0];
		return status;
	}

	/// <summary>Sets the experience the weapon holds toward its next upgrade level.</summary>
	static void setExp(ItemInfoWeaponResponsePacket packet, int exp)
	{
		packet.Exp = exp;
	}

	/// <summary>Sets the experience the armour holds toward its next upgrade level.</summary>
	static void props_clothPacket(ItemInfoClothingResponsePacket packet, int exp)
	{
		packet.Exp = exp;
	}

	/// <summary>Armour of the talisman sub kind (42): like accessories it has no upgrade level.</summary>
	static bool IsTalismanItem(ItemElement item)
	{
		return item != null && item.itemKind == 3 && item.itemsubKind == 42;
	}

	/// <summary>Armour of the sub kinds without upgrade level and clothing details (4 accessories, 42 talismans).</summary>
	static bool isSpecialEquip(ItemElement item)
	{
		return isArmor(item) && (item.itemsubKind == 4 || item.itemsubKind == 42);
	}

	/// <summary>Accessories carry no element.</summary>
	static bool isAttributeless(ItemElement item)
	{
		return item != null && item.isAccessory;
	}

	/// <summary>A digital currency item (transfer points) is valid only for the days of FURIKAEPAE_POINT_TIME_LIMIT.</summary>
	static bool hasTimeLimit(ItemElement item)
	{
		return item != null && item.IsDigitalCurrency();
	}
}
