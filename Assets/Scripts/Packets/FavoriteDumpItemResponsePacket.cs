/// <summary>
/// Reply to dumping an item from the favorite bag.
/// </summary>
[Packet(PacketType.FAVORITE_DUMP_ITEM_RES)]
public class FavoriteDumpItemResponsePacket : ResponsePacket
{
	public enum Result
	{
		SUCCESS,
		NOT_EXIST,
		LOCKED,
	}

	public Result result;
}
