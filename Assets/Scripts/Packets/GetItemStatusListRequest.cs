/// <summary>
/// A request with no fields of its own; its attribute names GetItemStatusInfoListResponse as its
/// reply.
/// </summary>
[Packet(PacketType.GET_ITEM_STATUS_LIST_REQ, typeof(GetItemStatusInfoListResponse))]
public class GetItemStatusListRequest : RequestPacket
{
	public GetItemStatusListRequest()
	{
	}
}
