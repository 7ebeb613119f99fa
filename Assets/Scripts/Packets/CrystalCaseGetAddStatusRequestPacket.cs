/// <summary>
/// Field-less second form of the bonus query, answered by the same CrystalCaseGetAddStatusResponse.
/// </summary>
[Packet(PacketType.CRYSTAL_CASE_GET_ADD_STATUS_REQ2, typeof(CrystalCaseGetAddStatusResponse))]
public class CrystalCaseGetAddStatusRequestPacket : RequestPacket
{
	public CrystalCaseGetAddStatusRequestPacket()
	{
	}
}
