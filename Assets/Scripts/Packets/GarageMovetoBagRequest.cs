/// <summary>
/// Request with two ways to name an item: uniqueNo with inventoryType, or item_uid with amount and
/// to_type. The two-argument constructor fills only the first way.
/// </summary>
[Packet(PacketType.GARAGE_MOVETO_BAG_REQ, typeof(GarageMovetoBagRespons))]
public class GarageMovetoBagRequest : RequestPacket
{
	public int uniqueNo;
	public InventoryType inventoryType;
	public long item_uid;
	public int amount;
	public InventoryType to_type;

	public GarageMovetoBagRequest()
	{
	}

	public GarageMovetoBagRequest(int uniqueNo, InventoryType inventoryType)
	{
		this.uniqueNo = uniqueNo;
		this.inventoryType = inventoryType;
	}
}

[Packet(PacketType.GARAGE_MOVETO_BAG_RES)]
public class GarageMovetoBagRespons : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// api_result and GetResult both return the same result field.
	/// </summary>
	public ServerApiResult api_result { get { return result; } }

	public ServerApiResult GetResult()
	{
		return result;
	}
}
