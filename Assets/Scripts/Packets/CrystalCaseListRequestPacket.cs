/// <summary>
/// Field-less second form of the list query, sharing CrystalCaseListResponse.
/// </summary>
[Packet(PacketType.CRYSTAL_CASE_LIST_REQ2, typeof(CrystalCaseListResponse))]
public class CrystalCaseListRequestPacket : RequestPacket
{
	public CrystalCaseListRequestPacket()
	{
	}
}
