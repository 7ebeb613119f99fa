/// <summary>
/// Takes items out of the element case with the same long, int and InventoryType arguments as the
/// put-in request. Its reply also just wraps a ServerApiResult behind GetApiResult.
/// </summary>
[Packet(PacketType.ELEMENT_CASE_OUT_REQ, typeof(ElementCaseOutResponse))]
public class ElementCaseOutRequest : RequestPacket
{
	public long arg0;
	public int arg1;
	public InventoryType inventoryType;

	public ElementCaseOutRequest()
	{
	}

	public ElementCaseOutRequest(long arg0, int arg1, InventoryType inventoryType)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.inventoryType = inventoryType;
	}
}

[Packet(PacketType.ELEMENT_CASE_OUT_RES)]
public class ElementCaseOutResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
