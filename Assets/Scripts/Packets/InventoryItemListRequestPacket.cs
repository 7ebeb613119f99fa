/// <summary>Asks for the items of one inventory (CommonApi.ListupInventoryStart).</summary>
[Packet(PacketType.INVENTORY_ITEM_LIST_REQ, typeof(InventoryItemListResponsePacket))]
public class InventoryItemListRequestPacket : RequestPacket
{
	public InventoryType type;

	public InventoryItemListRequestPacket()
	{
	}

	public InventoryItemListRequestPacket(InventoryType type)
	{
		this.type = type;
	}
}
