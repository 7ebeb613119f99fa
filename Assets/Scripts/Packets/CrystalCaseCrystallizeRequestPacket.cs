/// <summary>
/// Second crystallize form with named fields: item uid, amount, source inventory and cost item uid.
/// It shares CrystalCaseCrystallizeResponse with the first form.
/// </summary>
[Packet(PacketType.CRYSTAL_CASE_CRYSTALLIZE_REQ2, typeof(CrystalCaseCrystallizeResponse))]
public class CrystalCaseCrystallizeRequestPacket : RequestPacket
{
	public long item_uid;
	public int amount;
	public InventoryType src_inventory;
	public long cost_item_uid;

	public CrystalCaseCrystallizeRequestPacket()
	{
	}

	public CrystalCaseCrystallizeRequestPacket(long item_uid, int amount, InventoryType src_inventory, long cost_item_uid)
	{
		this.item_uid = item_uid;
		this.amount = amount;
		this.src_inventory = src_inventory;
		this.cost_item_uid = cost_item_uid;
	}
}
