/// <summary>
/// Requests the status of one item by itemId. The reply returns ItemStatusInfo entries along with
/// item_uid, owner_player_no and arosal_count.
/// </summary>
[Packet(PacketType.GET_ITEM_STATUS_REQ, typeof(GetItemStatusResponse))]
public class GetItemStatusRequest : RequestPacket
{
	public long itemId;

	public GetItemStatusRequest()
	{
	}

	public GetItemStatusRequest(long itemId)
	{
		this.itemId = itemId;
	}
}

[Packet(PacketType.GET_ITEM_STATUS_RES)]
public class GetItemStatusResponse : ResponsePacket
{
	public ItemStatusInfo[] statusup_infoS;
	public long item_uid;
	public int owner_player_no;
	public int arosal_count;

	public GetItemStatusResponse()
	{
	}
}
