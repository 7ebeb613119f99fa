/// <summary>
/// Sends an item unique number and the new name under CHANGE_NAME_BY_ITEM_REQ. The reply has the
/// same result and rest_sec shape as CanChangeNameResponse.
/// </summary>
[Packet(PacketType.CHANGE_NAME_BY_ITEM_REQ, typeof(ChangeNameByItemResponse))]
public class ChangeNameByItemRequest : RequestPacket
{
	public long itemUniqueNo;
	public string changeName;

	public ChangeNameByItemRequest()
	{
	}

	/// <summary>
	/// changeName is stored as given, and no length or null check is made here.
	/// </summary>
	public ChangeNameByItemRequest(long itemUniqueNo, string changeName)
	{
		this.itemUniqueNo = itemUniqueNo;
		this.changeName = changeName;
	}
}

[Packet(PacketType.CHANGE_NAME_BY_ITEM_RES)]
public class ChangeNameByItemResponse : ResponsePacket
{
	public ServerApiResult result;
	public int rest_sec;
}
