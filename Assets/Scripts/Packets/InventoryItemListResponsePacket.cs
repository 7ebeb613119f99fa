/// <summary>
/// The inventory list under the name the dump helpers use (CommonApi.27); the same entries as
/// InventoryListResponsePacket, whose Bag it shares.
/// </summary>
[Packet(PacketType.INVENTORY_ITEM_LIST_RES)]
public class InventoryItemListResponsePacket : InventoryListResponsePacket
{
}
