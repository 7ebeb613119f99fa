/// <summary>
/// Registers one item, given by a long id, into the collect book along with an extra int value. The
/// reply is only a ServerApiResult, which ApiResult returns unchanged.
/// </summary>
[Packet(PacketType.COLLECT_BOOK_REGISTER_PAPER_REQ, typeof(CollectBookRegisterPaperResponse))]
public class CollectBookRegisterPaperRequest : RequestPacket
{
	public long itemId;
	public int value;

	public CollectBookRegisterPaperRequest()
	{
	}

	public CollectBookRegisterPaperRequest(long itemId, int value)
	{
		this.itemId = itemId;
		this.value = value;
	}
}

[Packet(PacketType.COLLECT_BOOK_REGISTER_PAPER_RES)]
public class CollectBookRegisterPaperResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ApiResult()
	{
		return result;
	}
}
