/// <summary>
/// Looks up, for one item given by a long id, the id it is registered under. The reply returns a
/// result code with item_id and registered_item_id as ints, which are narrower than the long id
/// sent.
/// </summary>
[Packet(PacketType.COLLECT_BOOK_GET_PAPER_RESISTERED_ID_REQ, typeof(CollectBookGetPaperResisteredIdResponse))]
public class CollectBookGetPaperResisteredIdRequest : RequestPacket
{
	public long itemId;

	public CollectBookGetPaperResisteredIdRequest()
	{
	}

	public CollectBookGetPaperResisteredIdRequest(long itemId)
	{
		this.itemId = itemId;
	}
}

[Packet(PacketType.COLLECT_BOOK_GET_PAPER_RESISTERED_ID_RES)]
public class CollectBookGetPaperResisteredIdResponse : ResponsePacket
{
	public ServerApiResult result;
	public int item_id;
	public int registered_item_id;

	public ServerApiResult ApiResult()
	{
		return result;
	}
}
