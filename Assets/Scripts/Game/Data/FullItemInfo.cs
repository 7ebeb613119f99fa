/// <summary>
/// Everything about one held item in one value: the inventory entry plus its build, slot and
/// element state. Built from an inventory bag entry, or from a catalogue entry for items not held.
/// </summary>
public struct FullItemInfo
{
	public long item_uid;
	public int item_no;
	public int item_amount;
	public bool locked;
	public int build_lv;
	public int build_exp;
	public byte? arousal_count;
	public int uneven_reduce;
	public int released_character_no;
	public int slot_capcity;
	public int slot_amount;
	/// <summary>Item numbers set in the slots.</summary>
	public int[] extend_item_noS;
	public int element_item_no;
	public InventoryListResponsePacket.AdditionalStatus_New[] additional_status_array;
	/// <summary>The monster race set on the item (0: none).</summary>
	public int monster_type;

	public FullItemInfo(InventoryListResponsePacket.Bag bag) : this()
	{
		WithBag(bag);
	}

	/// <summary>Takes over the inventory entry's own fields; build and slot fields are left as they are.</summary>
	public void WithBag(InventoryListResponsePacket.Bag bag)
	{
		item_uid = bag.itemUniqueNo;
		item_no = bag.itemNo;
		item_amount = bag.itemCount;
		locked = bag.locked;
		uneven_reduce = bag.uneven_reduce;
		released_character_no = bag.released_character_no;
		arousal_count = bag.arousal_count;
		additional_status_array = bag.additional_status_array;
		monster_type = bag.monster_type;
	}

	/// <summary>The inventory entry this item corresponds to.</summary>
	public InventoryListResponsePacket.Bag ToBagItem()
	{
		InventoryListResponsePacket.Bag bag = new InventoryListResponsePacket.Bag();
		bag.itemUniqueNo = item_uid;
		bag.itemNo = item_no;
		bag.itemCount = item_amount;
		bag.locked = locked;
		bag.uneven_reduce = uneven_reduce;
		bag.released_character_no = released_character_no;
		bag.arousal_count = arousal_count;
		bag.additional_status_array = additional_status_array;
		bag.itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(item_no);
		return bag;
	}
}
