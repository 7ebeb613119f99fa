/// <summary>
/// Asks to restore an item out of the crystal case. As in the crystallize request, the constructor
/// sets value1, value2, inventoryType and value3; CrystalCaseItemInventoryId, bagId and itemId keep
/// 0 unless assigned. ret returns result unchanged.
/// </summary>
[Packet(PacketType.CRYSTAL_CASE_RESTORE_REQ, typeof(CrystalCaseRestoreResponse))]
public class CrystalCaseRestoreRequest : RequestPacket
{
	public int CrystalCaseItemInventoryId;
	public int bagId;
	public int itemId;
	public long value1;
	public int value2;
	public InventoryType inventoryType;
	public long value3;

	public CrystalCaseRestoreRequest(long value1, int value2, InventoryType inventoryType, long value3)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.inventoryType = inventoryType;
		this.value3 = value3;
	}

	public CrystalCaseRestoreRequest()
	{
	}
}

[Packet(PacketType.CRYSTAL_CASE_RESTORE_RES)]
public class CrystalCaseRestoreResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ret { get { return result; } }
}
