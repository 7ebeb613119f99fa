/// <summary>
/// Puts items into the element case with two unnamed arguments and an inventory type. This is the
/// same long, int and InventoryType layout as the item_uid, amount and src_inventory fields of
/// ElementCaseInRequestPacket. GetApiResult returns result unchanged.
/// </summary>
[Packet(PacketType.ELEMENT_CASE_IN_REQ, typeof(ElementCaseInResponse))]
public class ElementCaseInRequest : RequestPacket
{
	public long arg0;
	public int arg1;
	public InventoryType inventoryType;

	public ElementCaseInRequest()
	{
	}

	public ElementCaseInRequest(long arg0, int arg1, InventoryType inventoryType)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.inventoryType = inventoryType;
	}
}

[Packet(PacketType.ELEMENT_CASE_IN_RES)]
public class ElementCaseInResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetApiResult()
	{
		return result;
	}
}
