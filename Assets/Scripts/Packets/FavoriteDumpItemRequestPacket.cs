/// <summary>
/// Request naming an item uid and a count, answered by FavoriteDumpItemResponsePacket.
/// </summary>
[Packet(PacketType.FAVORITE_DUMP_ITEM_REQ, typeof(FavoriteDumpItemResponsePacket))]
public class FavoriteDumpItemRequestPacket : RequestPacket
{
	public long item_uid;
	public int item_count;

	public FavoriteDumpItemRequestPacket()
	{
	}

	public FavoriteDumpItemRequestPacket(long item_uid, int item_count)
	{
		this.item_uid = item_uid;
		this.item_count = item_count;
	}
}
