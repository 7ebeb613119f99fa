/// <summary>
/// Empty request for the element case contents. The reply carries bag arrays twice: bags with
/// maxSlotNum, and dataS with capacity.
/// </summary>
[Packet(PacketType.ELEMENT_CASE_LIST_REQ, typeof(ElementCaseListResponse))]
public class ElementCaseListRequest : RequestPacket
{
	public ElementCaseListRequest()
	{
	}
}

[Packet(PacketType.ELEMENT_CASE_LIST_RES)]
public class ElementCaseListResponse : ResponsePacket
{
	public InventoryListResponsePacket.Bag[] bags;
	public int maxSlotNum;
	public InventoryListResponsePacket.Bag[] dataS;
	public int capacity;
}
