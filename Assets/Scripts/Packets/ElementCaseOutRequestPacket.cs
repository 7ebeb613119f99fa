/// <summary>
/// Carries an item id, an amount and a destination inventory; the parameterless constructor leaves
/// them at 0 and the enum's default, while the other sets all three.
/// </summary>
[Packet(PacketType.ELEMENT_CASE_OUT_REQ2, typeof(ElementCaseOutResponse))]
public class ElementCaseOutRequestPacket : RequestPacket
{
	public long item_uid;
	public int amount;
	public InventoryType dst_inventory;

	public ElementCaseOutRequestPacket()
	{
	}

	public ElementCaseOutRequestPacket(long item_uid, int amount, InventoryType dst_inventory)
	{
		this.item_uid = item_uid;
		this.amount = amount;
		this.dst_inventory = dst_inventory;
	}
}
