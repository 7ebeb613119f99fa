/// <summary>
/// Requests one page of an inventory by type and page number. The reply carries two Bag arrays,
/// limits, split values and a nested StatusData.
/// </summary>
[Packet(PacketType.INVENTORY_LIST_BY_PAGE_REQ, typeof(InventoryListByPageResponsePacket))]
public class InventoryListByPageRequest : RequestPacket
{
	public InventoryType type;
	public int page;

	public InventoryListByPageRequest()
	{
	}

	public InventoryListByPageRequest(InventoryType type, int page)
	{
		this.type = type;
		this.page = page;
	}
}

[Packet(PacketType.INVENTORY_LIST_BY_PAGE_RES)]
public class InventoryListByPageResponsePacket : ResponsePacket
{
	public class StatusData
	{
		public int boosterCarryingLimit;
		public int satisfactionLv;
		public int currentMp;
		public int reducedRecastTime;
	}

	/// <summary>
	/// anUniqueItemsValue and dataS both reuse InventoryListResponsePacket.Bag.
	/// </summary>
	public InventoryListResponsePacket.Bag[] anUniqueItemsValue;
	public int user_info;
	public int max;
	public StatusData status;
	public int bgm;
	public int voice;
	public int maxSplit;
	public InventoryListResponsePacket.Bag[] dataS;
	public int capacity;
	public int splitIdx;
}
