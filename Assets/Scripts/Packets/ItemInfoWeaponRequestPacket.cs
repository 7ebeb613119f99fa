/// <summary>
/// Weapon detail request and reply. The reply's fields come either from the server or, through
/// SetDisguiseData, from a bag entry of the inventory list. That copy fills the identity, upgrade,
/// element, slot, experience and attack fields and leaves the rest at their defaults.
/// </summary>
[Packet(PacketType.ITEM_INFO_WEAPON_REQ, typeof(ItemInfoWeaponResponsePacket))]
public class ItemInfoWeaponRequestPacket : RequestPacket
{
	public int uniqueNo;

	public ItemInfoWeaponRequestPacket()
	{
	}
}

[Packet(PacketType.ITEM_INFO_WEPON)]
public class ItemInfoWeaponResponsePacket : ResponsePacket
{
	public class EqWeaponData
	{
		public int itemNo;
	}

	public long inUniqueNo;

	/// <summary>The item detail reply answers for the item it describes.</summary>
	public override long ssl_command_no { get { return inUniqueNo; } }

	public int inUpgradeCount;
	public int element_no;
	public int slot_cnt;
	public int slot_cap;
	public int[] slot_item_no;
	public int adjusted_exp;
	public int inMinATK;
	public int inMaxATK;
	public int inMinMATK;
	public int inMaxMATK;
	public int Exp;
	public int weapon_type;
	public EqWeaponData eqWeapon;
	public int atc;
	public int excltOption;
	public int fin;
	public int itemLv;
	public int mod1;
	public int mod2;
	public int no;
	public int sectionSkill;
	public int staMaxAdv;
	public float exp;
	public int itemUpTokenCount;

	public ItemInfoWeaponResponsePacket()
	{
	}

	/// <summary>
	/// Fills this packet from a bag entry, for items whose details are shown without asking the server.
	/// </summary>
	public void SetDisguiseData(ref InventoryListResponsePacket.Bag bag)
	{
		// Both sides are long, so the full unique number carries over.
		inUniqueNo = bag.itemUniqueNo;
		inUpgradeCount = bag.upgrade_count;
		element_no = bag.element;
		slot_cnt = bag.slot_cnt;
		slot_cap = bag.slot_cap;
		// Only the array reference is copied, so this packet and the bag entry share one slot
		// array; changing an element through either shows in the other.
		slot_item_no = bag.slot_item_no;
		adjusted_exp = bag.adjusted_exp;
		// Bag.exp goes into the int Exp; the float field exp is not set here.
		Exp = bag.exp;
		no = bag.itemNo;
		inMinATK = bag.min_atk;
		inMaxATK = bag.max_atk;
		inMinMATK = bag.min_magatk;
		inMaxMATK = bag.max_magatk;
		// weapon_type is the last field copied; eqWeapon, mod1, mod2 and the others keep their
		// defaults.
		weapon_type = bag.weapon_type;
	}
}
