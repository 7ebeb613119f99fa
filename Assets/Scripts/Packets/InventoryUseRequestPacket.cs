/// <summary>
/// Item use over INVENTORY_USE_REQ: the request names one item by its long unique number plus an
/// arg1 flag, and the tagged reply gives a result code and an int array itemNoS.
/// </summary>
[Packet(PacketType.INVENTORY_USE_REQ, typeof(InventoryUseResponsePacket))]
public class InventoryUseRequestPacket : RequestPacket
{
	public long itemUniqueNo;
	public bool arg1;

	public InventoryUseRequestPacket()
	{
	}

	public InventoryUseRequestPacket(long itemUniqueNo, bool arg1)
	{
		this.itemUniqueNo = itemUniqueNo;
		this.arg1 = arg1;
	}

	/// <summary>
	/// Sets only the item; arg1 stays at its default of false.
	/// </summary>
	public InventoryUseRequestPacket(long itemUniqueNo)
	{
		this.itemUniqueNo = itemUniqueNo;
	}
}

[Packet(PacketType.INVENTORY_USE_RES)]
public class InventoryUseResponsePacket : ResponsePacket
{
	/// <summary>
	/// No member has an explicit value, so each one's number is its position, starting from OK = 0;
	/// inserting or reordering members changes every later number.
	/// </summary>
	public enum Result
	{
		OK,
		ITEM_NUM_IS_ZERO,
		ITEM_USE_BAN,
		None,
		SUCCESS,
		RECOVER_COUNT_OVER,
		STAMINA_MAX,
		Failed,
		AlreadyUsed,
		ERROR_NO_EFFECT,
		ERROR_PARAM,
		LIMIT_OVER,
		ITEM_KIND_INVALID,
		UNUSABLE,
		ALREADY_HAPPEN_EFFECT,
		BAG_FULL,
		LEVEL_SHORTAGE,
		USE_LIMIT_OVER,
		FIELD_RESTRICTED,
		GUILD_RESTRICTED,
		PARTY_RESTRICTED,
		EVENT_RESTRICTED,
		POSSESSION_MAX,
		ALREADY_REGISTERED,
		ALREADY_LEARNED,
		ALREADY_OPENED,
		ITEM_EXPIRED,
		NOT_IN_PERIOD,
		ITEM_RECEIVE_FAILED,
		CONDITION_NOT_MET,
		CONDITION_NOT_MET_2,
		ExpandItemOver,
		Empty,
		NONE,
	}

	public InventoryUseResponsePacket.Result inResult;
	public int[] itemNoS;
}
