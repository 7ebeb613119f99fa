/// <summary>
/// Lists the crystal case contents, sending an int c_type. The reply offers bags in two places:
/// dataS with capacity, and inside ret, a CaseList that adds a restoration cost.
/// </summary>
[Packet(PacketType.CRYSTAL_CASE_LIST_REQ, typeof(CrystalCaseListResponse))]
public class CrystalCaseListRequest : RequestPacket
{
	public int c_type;

	public CrystalCaseListRequest()
	{
	}
}

[Packet(PacketType.CRYSTAL_CASE_LIST_RES)]
public class CrystalCaseListResponse : ResponsePacket
{
	public ServerApiResult result;
	public InventoryListResponsePacket.Bag[] dataS;
	public int capacity;
	public CaseList ret;

	/// <summary>The case's items and what restoring one of them costs.</summary>
	public class CaseList
	{
		public InventoryListResponsePacket.Bag[] bag;
		public int restoration_cost;
	}
}
