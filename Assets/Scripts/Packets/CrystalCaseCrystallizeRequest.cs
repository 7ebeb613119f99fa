/// <summary>
/// Asks to crystallize an item into the crystal case. The four-argument constructor sets value1,
/// value2, inventoryType and value3; itemId and CrystalCaseItemInventoryId keep 0 unless assigned.
/// The reply exposes its code both as result and through ret.
/// </summary>
[Packet(PacketType.CRYSTAL_CASE_CRYSTALLIZE_REQ, typeof(CrystalCaseCrystallizeResponse))]
public class CrystalCaseCrystallizeRequest : RequestPacket
{
	public int itemId;
	public int CrystalCaseItemInventoryId;
	public long value1;
	public int value2;
	public InventoryType inventoryType;
	public long value3;

	public CrystalCaseCrystallizeRequest(long value1, int value2, InventoryType inventoryType, long value3)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.inventoryType = inventoryType;
		this.value3 = value3;
	}

	public CrystalCaseCrystallizeRequest()
	{
	}
}

[Packet(PacketType.CRYSTAL_CASE_CRYSTALLIZE_RES)]
public class CrystalCaseCrystallizeResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ret { get { return result; } }
}
