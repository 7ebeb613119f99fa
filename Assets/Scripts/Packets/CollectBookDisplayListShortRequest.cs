/// <summary>
/// Asks for part of a target character's collect-book entries. It sends the target id, a list start
/// position and a byte limit. Each returned entry pairs an item number with its analysis rate, in
/// both infoS and item_list.
/// </summary>
[Packet(PacketType.COLLECT_BOOK_DISPLAY_LIST_SHORT_REQ, typeof(CollectBookDisplayListShortResponse))]
public class CollectBookDisplayListShortRequest : RequestPacket
{
	public int target_character_id;
	public int list_start;
	/// <summary>
	/// Being a byte, the limit cannot go above 255 entries in one request.
	/// </summary>
	public byte limit;

	public CollectBookDisplayListShortRequest()
	{
	}

	public CollectBookDisplayListShortRequest(int target_character_id, int list_start, byte limit)
	{
		this.target_character_id = target_character_id;
		this.list_start = list_start;
		this.limit = limit;
	}
}

[Packet(PacketType.COLLECT_BOOK_DISPLAY_LIST_SHORT_RES)]
public class CollectBookDisplayListShortResponse : ResponsePacket
{
	public class CollectBookItemInfo
	{
		public int item_no;
		public int analyze_rate;
	}

	public CollectBookDisplayListShortResponse.CollectBookItemInfo[] infoS;
	public CollectBookDisplayListShortResponse.CollectBookItemInfo[] item_list;
}
