/// <summary>
/// Second form naming its fields item uid, amount and source inventory; it shares
/// ElementCaseInResponse with the first form.
/// </summary>
[Packet(PacketType.ELEMENT_CASE_IN_REQ2, typeof(ElementCaseInResponse))]
public class ElementCaseInRequestPacket : RequestPacket
{
	public long item_uid;
	public int amount;
	public InventoryType src_inventory;

	public ElementCaseInRequestPacket()
	{
	}

	public ElementCaseInRequestPacket(long item_uid, int amount, InventoryType src_inventory)
	{
		this.item_uid = item_uid;
		this.amount = amount;
		this.src_inventory = src_inventory;
	}
}
