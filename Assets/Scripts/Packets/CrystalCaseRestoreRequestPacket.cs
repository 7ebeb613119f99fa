/// <summary>
/// Second restore form with named fields: item uid, amount, destination inventory and cost item
/// uid. It mirrors the crystallize form, which names a source inventory instead.
/// </summary>
[Packet(PacketType.CRYSTAL_CASE_RESTORE_REQ2, typeof(CrystalCaseRestoreResponse))]
public class CrystalCaseRestoreRequestPacket : RequestPacket
{
	public long item_uid;
	public int amount;
	public InventoryType dst_inventory;
	public long cost_item_uid;

	public CrystalCaseRestoreRequestPacket()
	{
	}

	public CrystalCaseRestoreRequestPacket(long item_uid, int amount, InventoryType dst_inventory, long cost_item_uid)
	{
		this.item_uid = item_uid;
		this.amount = amount;
		this.dst_inventory = dst_inventory;
		this.cost_item_uid = cost_item_uid;
	}
}
