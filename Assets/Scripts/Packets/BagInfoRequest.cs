/// <summary>
/// Asks for one inventory by InventoryType. The reply carries the items as
/// InventoryListResponsePacket.Bag entries and a max count. It also carries a StatusData block of
/// four ints, plus user_info, bgm and voice ints.
/// </summary>
[Packet(PacketType.BAG_INFO_REQ, typeof(BagInfoResponse))]
public class BagInfoRequest : RequestPacket
{
	public InventoryType inventoryType;

	public BagInfoRequest()
	{
	}

	public BagInfoRequest(InventoryType inventoryType)
	{
		this.inventoryType = inventoryType;
	}
}

[Packet(PacketType.BAG_INFO_RES)]
public class BagInfoResponse : ResponsePacket
{
	/// <summary>
	/// Four int values that come with the bag reply alongside the item list.
	/// </summary>
	public class StatusData
	{
		public int boosterCarryingLimit;
		public int satisfactionLv;
		public int currentMp;
		public int reducedRecastTime;
	}

	public int user_info;
	public InventoryListResponsePacket.Bag[] anUniqueItems;
	public int max;
	public StatusData status;
	public int bgm;
	public int voice;
}
