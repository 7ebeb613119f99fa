/// <summary>
/// Sends item_count of the item item_uid from the given inventory type, and the reply returns one
/// of four Result codes.
/// </summary>
[Packet(PacketType.INVENTORY_ITEM_DUMP_REQ, typeof(InventoryItemDumpResponsePacket))]
public class InventoryItemDumpRequestPacket : RequestPacket
{
	public long item_uid;
	public int item_count;
	public InventoryType type;

	public InventoryItemDumpRequestPacket()
	{
	}

	public InventoryItemDumpRequestPacket(long item_uid, int item_count, InventoryType type)
	{
		this.item_uid = item_uid;
		this.item_count = item_count;
		this.type = type;
	}
}

[Packet(PacketType.INVENTORY_ITEM_DUMP_RES)]
public class InventoryItemDumpResponsePacket : ResponsePacket
{
	public enum Result
	{
		/// <summary>
		/// SUCCESS is 0, so a default-valued Result equals SUCCESS.
		/// </summary>
		SUCCESS,
		NOT_EXIST,
		LOCKED,
		BUSY,
	}

	public InventoryItemDumpResponsePacket.Result result;
}
