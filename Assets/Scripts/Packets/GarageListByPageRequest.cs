/// <summary>
/// Asks for one page of a garage inventory, chosen by inventory type, index and row count. The
/// reply holds two Bag arrays, a split maximum and a capacity.
/// </summary>
[Packet(PacketType.GARAGE_LIST_BY_PAGE_REQ, typeof(GarageListByPageResponsePacket))]
public class GarageListByPageRequest : RequestPacket
{
	public InventoryType inventoryType;
	/// <summary>
	/// idx and GarageRows are sent as given, with no range check here.
	/// </summary>
	public int idx;
	public int GarageRows;

	public GarageListByPageRequest()
	{
	}

	public GarageListByPageRequest(InventoryType inventoryType, int idx, int GarageRows)
	{
		this.inventoryType = inventoryType;
		this.idx = idx;
		this.GarageRows = GarageRows;
	}
}

[Packet(PacketType.GARAGE_LIST_BY_PAGE_RES)]
public class GarageListByPageResponsePacket : ResponsePacket
{
	public InventoryListResponsePacket.Bag[] anUniqueItemsValue;
	public InventoryListResponsePacket.Bag[] dataS;
	public int maxSplit;
	public int capacity;
}
