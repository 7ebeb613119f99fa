/// <summary>
/// Moves an item given by a string id to the garage; the reply is an
/// InventoryItemDumpResponsePacket.
/// </summary>
[Packet(PacketType.MOVETO_GARAGE_BY_ID_REQ, typeof(InventoryItemDumpResponsePacket))]
public class MovetoGarageByIdRequest : RequestPacket
{
	public string itemId;

	public MovetoGarageByIdRequest()
	{
	}

	public MovetoGarageByIdRequest(string itemId)
	{
		this.itemId = itemId;
	}
}
