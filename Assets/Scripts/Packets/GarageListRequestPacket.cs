/// <summary>
/// Asks for the stored items of one inventory type. The reply keeps them in dataS, and bagList and
/// bags are two more names for that same array.
/// </summary>
[Packet(PacketType.GARAGE_LIST_REQ, typeof(GarageListResponsePacket))]
public class GarageListRequestPacket : RequestPacket
{
	public InventoryType type;

	public GarageListRequestPacket()
	{
	}

	public GarageListRequestPacket(InventoryType type)
	{
		this.type = type;
	}
}

[Packet(PacketType.GARAGE_LIST_RES)]
public class GarageListResponsePacket : ResponsePacket
{
	public enum Result
	{
		Success,
	}

	public InventoryListResponsePacket.Bag[] dataS;
	public int max;
	public int capacity;
	public GarageListResponsePacket.Result result;
	public int max_bags;
	public int arg1;
	public int arg2;

	/// <summary>The stored items (dataS), under the names other callers read.</summary>
	public InventoryListResponsePacket.Bag[] bagList { get { return dataS; } set { dataS = value; } }
	public InventoryListResponsePacket.Bag[] bags { get { return dataS; } set { dataS = value; } }

	/// <summary>
	/// Assigns through the bags property, so the array lands in dataS. max, capacity and max_bags
	/// stay 0, and result stays Success because Success is the enum's zero value.
	/// </summary>
	public GarageListResponsePacket(InventoryListResponsePacket.Bag[] bags, int arg1, int arg2)
	{
		this.bags = bags;
		this.arg1 = arg1;
		this.arg2 = arg2;
	}

	public GarageListResponsePacket()
	{
	}
}
