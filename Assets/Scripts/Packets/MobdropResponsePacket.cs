/// <summary>
/// Mob drop message: an item number and the inventory type it is gained into.
/// </summary>
[Packet(PacketType.PACKET_TYPE_MOBDROP_ITEM)]
public class MobdropResponsePacket : ResponsePacket
{
	public long item_no;
	public InventoryType gainInventoryType;
}
