/// <summary>
/// Reply carrying an ItemStatusInfo array, infoS, for the item status list request.
/// </summary>
[Packet(PacketType.GET_ITEM_STATUS_INFO_LIST_RES)]
public class GetItemStatusInfoListResponse : ResponsePacket
{
	public ItemStatusInfo[] infoS;
}
