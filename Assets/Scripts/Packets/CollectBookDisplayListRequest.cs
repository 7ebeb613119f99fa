/// <summary>
/// Asks for a collect-book display list with three unnamed arguments. Both reply arrays use a
/// CollectBookItemInfo that declares no fields, unlike the class of the same name in the short
/// variant, which carries item_no and analyze_rate.
/// </summary>
[Packet(PacketType.COLLECT_BOOK_DISPLAY_LIST_REQ, typeof(CollectBookDisplayListResponse))]
public class CollectBookDisplayListRequest : RequestPacket
{
	public int value1;
	public int value2;
	public byte value3;

	public CollectBookDisplayListRequest()
	{
	}

	public CollectBookDisplayListRequest(int value1, int value2, byte value3)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
	}
}

[Packet(PacketType.COLLECT_BOOK_DISPLAY_LIST_RES)]
public class CollectBookDisplayListResponse : ResponsePacket
{
	public class CollectBookItemInfo
	{
	}

	public CollectBookDisplayListResponse.CollectBookItemInfo[] infoS;
	public CollectBookDisplayListResponse.CollectBookItemInfo[] item_list;
}
