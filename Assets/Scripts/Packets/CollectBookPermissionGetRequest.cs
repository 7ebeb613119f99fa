/// <summary>
/// Reads the visibility setting of a collect book, sending one int argument. The reply carries a
/// result code and the AccessPermission value twice, in info and in accessPermission.
/// </summary>
[Packet(PacketType.COLLECT_BOOK_PERMISSION_GET_REQ, typeof(CollectBookPermissionGetResponse))]
public class CollectBookPermissionGetRequest : RequestPacket
{
	public int value;

	public CollectBookPermissionGetRequest()
	{
	}

	public CollectBookPermissionGetRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.COLLECT_BOOK_PERMISSION_GET_RES)]
public class CollectBookPermissionGetResponse : ResponsePacket
{
	/// <summary>
	/// Values count from 0 in declaration order: public 0, friends 1, hidden 2.
	/// </summary>
	public enum AccessPermission
	{
		SHOW_TO_PUBLIC,
		SHOW_TO_FRIEND,
		HIDE,
	}

	public ServerApiResult result;
	public CollectBookPermissionGetResponse.AccessPermission info;
	public CollectBookPermissionGetResponse.AccessPermission accessPermission;

	public ServerApiResult ApiResult()
	{
		return result;
	}
}
