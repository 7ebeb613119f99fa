/// <summary>
/// Field-less second form of the list query, sharing ElementCaseListResponse.
/// </summary>
[Packet(PacketType.ELEMENT_CASE_LIST_REQ2, typeof(ElementCaseListResponse))]
public class ElementCaseListRequestPacket : RequestPacket
{
	public ElementCaseListRequestPacket()
	{
	}
}
