[Packet(PacketType.INVENTORY_LIST_REQ, typeof(InventoryListResponsePacket))]
public class InventoryListRequestPacket : RequestPacket
{
	public InventoryListRequestPacket()
	{
	}
}

[Packet(PacketType.INVENTORY_LIST_RES)]
public class InventoryListResponsePacket : ResponsePacket
{
	public class AdditionalStatus_New
	{
		public int status_value;
		public RandomStatusType status_type;
	}

	public struct Bag
	{
		public class CommonInfoData
		{
			public int unique_no;
		}

		public int monster_type;
		public int itemNo;
		public int itemCount;
		public long itemUniqueNo;
		public bool locked;
		public ItemElement itemElement;
		public int uneven_reduce;
		public int released_character_no;
		public int item_id;
		public int released_mode;
		public byte? arousal_count;
		public InventoryListResponsePacket.AdditionalStatus_New[] additional_status_array;
		public int weapon_type;
		public int upgrade_count;
		public int min_atk;
		public int max_atk;
		public int min_magatk;
		public int max_magatk;
		public int adjusted_exp;
		public int element;
		public int slot_cap;
		public int slot_cnt;
		public int[] slot_item_no;
		public int exp;
		public int def;
		public int magdef;
		public int tradeState;
		public int type_release_character_no;
		public int itemUppTokenCount;
		public int itemEvoTokenCount;
		public int index;
		public int sub_type;
		public CommonInfoData common_info;
		public int is_suits;
		public string itemName;
		public bool enable_mail_attach;
		public int expire_time;

		/// <summary>
		/// A bag entry built on the client (avatar garage items): item, count, expiry, unique number,
		/// slot index and the character it is released to (-1: none).
		/// </summary>
		public Bag(int itemNo, int itemCount, int expire_time, uint itemUniqueNo, int index, int released_character_no) : this()
		{
			this.itemNo = itemNo;
			this.itemCount = itemCount;
			this.expire_time = expire_time;
			this.itemUniqueNo = itemUniqueNo;
			this.index = index;
			this.released_character_no = released_character_no;
		}
	}

	public enum RandomStatusType
	{
		ATK,
		DEF,
		SPD,
		AGL,
		EVA,
		HP,
		HIT,
		CRT,
		CRT_DMG,
		BLC,
		ADD_SKILL_ATK,
		ADD_SKILL_ATK_BY_BUFF_1,
		IGNORE_BLOCK,
	}

	public InventoryListResponsePacket.Bag[] inBag;
	public int inBagFrameCount;
	public int inBagItemCount;
	public int max;

	/// <summary>The bag's items (inBag), under the names the list builders and some callers use.</summary>
	public InventoryListResponsePacket.Bag[] bagList { get { return inBag; } set { inBag = value; } }
	public InventoryListResponsePacket.Bag[] anUniqueItems { get { return inBag; } set { inBag = value; } }

	public int boosterCarryingLimit;
	public int bgm;
	public int voice;
	public int satisfactionLv;
	public MaximumAttribute maximumAttribute;

	public InventoryListResponsePacket(InventoryListResponsePacket.Bag[] anUniqueItems, int max, int boosterCarryingLimit, int bgm, int voice, int satisfactionLv, MaximumAttribute maximumAttribute)
	{
		this.anUniqueItems = anUniqueItems;
		// The lists that walk the bag read its count of items.
		this.inBagItemCount = anUniqueItems != null ? anUniqueItems.Length : 0;
		// The bag's size, which the lists read as its count of frames.
		this.max = this.inBagFrameCount = max;
		this.boosterCarryingLimit = boosterCarryingLimit;
		this.bgm = bgm;
		this.voice = voice;
		this.satisfactionLv = satisfactionLv;
		this.maximumAttribute = maximumAttribute;
	}

	public InventoryListResponsePacket()
	{
	}
}
