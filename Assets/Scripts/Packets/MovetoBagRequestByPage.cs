/// <summary>
/// Asks for one page of the garage; the pages arrive as GarageListByPageResponsePacket.
/// </summary>
[Packet(PacketType.MOVETO_BAG_REQUEST_BY_PAGE_REQ, typeof(GarageListByPageResponsePacket))]
public class MovetoBagRequestByPage : RequestPacket
{
	public InventoryType type;
	public int idx;
	public int arg2;

	public MovetoBagRequestByPage()
	{
	}

	public MovetoBagRequestByPage(InventoryType type, int idx, int arg2)
	{
		this.type = type;
		this.idx = idx;
		this.arg2 = arg2;
	}
}
