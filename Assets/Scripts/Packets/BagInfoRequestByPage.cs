/// <summary>
/// Asks for one page of an inventory; the pages arrive as InventoryListByPageResponsePacket.
/// </summary>
[Packet(PacketType.BAG_INFO_REQUEST_BY_PAGE_REQ, typeof(InventoryListByPageResponsePacket))]
public class BagInfoRequestByPage : RequestPacket
{
	public InventoryType type;
	public int idx;

	public BagInfoRequestByPage()
	{
	}

	public BagInfoRequestByPage(InventoryType type, int idx)
	{
		this.type = type;
		this.idx = idx;
	}
}
