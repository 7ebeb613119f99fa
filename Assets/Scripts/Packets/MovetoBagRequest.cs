/// <summary>
/// Moves amount of the item item_uid into the bag, naming two inventory types; the reply is read as
/// GarageMovetoBagRespons.
/// </summary>
[Packet(PacketType.MOVETO_BAG_REQ, typeof(GarageMovetoBagRespons))]
public class MovetoBagRequest : RequestPacket
{
	public InventoryType inventoryType;
	public long item_uid;
	public int amount;
	public InventoryType inventoryType3;

	public MovetoBagRequest()
	{
	}

	public MovetoBagRequest(InventoryType inventoryType, long item_uid, int amount, InventoryType inventoryType3)
	{
		this.inventoryType = inventoryType;
		this.item_uid = item_uid;
		this.amount = amount;
		this.inventoryType3 = inventoryType3;
	}
}
