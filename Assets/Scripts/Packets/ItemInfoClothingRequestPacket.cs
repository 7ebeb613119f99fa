[Packet(PacketType.ITEM_INFO_CLOTHING_REQ, typeof(ItemInfoClothingResponsePacket))]
public class ItemInfoClothingRequestPacket : RequestPacket
{
	public int uniqueNo;

	public ItemInfoClothingRequestPacket()
	{
	}
}

[Packet(PacketType.ITEM_INFO_CLOTHING)]
public class ItemInfoClothingResponsePacket : ResponsePacket
{
	public long inUniqueNo;

	/// <summary>The item detail reply answers for the item it describes.</summary>
	public override long ssl_command_no { get { return inUniqueNo; } }

	public int inUpgradeCount;
	public int element_no;
	public int adjusted_exp;
	public int slot_cnt;
	public int slot_cap;
	public int[] slot_item_no;
	public int inDEF;
	public int inMDEF;
	public int Exp;
	public int atc;
	public int eqProtectorID;
	public int excltOption;
	public int fin;
	public int itemLv;
	public int no;
	public int sectionSkill;

	public ItemInfoClothingResponsePacket()
	{
	}

	/// <summary>
	/// Fills this packet from a bag entry, for items whose details are shown without asking the server.
	/// </summary>
	public void SetDisguiseData(ref InventoryListResponsePacket.Bag bag)
	{
		inUniqueNo = bag.itemUniqueNo;
		inUpgradeCount = bag.upgrade_count;
		element_no = bag.element;
		slot_cnt = bag.slot_cnt;
		slot_cap = bag.slot_cap;
		slot_item_no = bag.slot_item_no;
		adjusted_exp = bag.adjusted_exp;
		Exp = bag.exp;
		no = bag.itemNo;
		inDEF = bag.def;
		inMDEF = bag.magdef;
	}
}
