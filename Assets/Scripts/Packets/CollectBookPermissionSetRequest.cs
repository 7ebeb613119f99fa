/// <summary>
/// Sets collect-book visibility with the AccessPermission enum declared on the get reply, so
/// reading and writing share one set of values. The reply carries only a ServerApiResult, which
/// ApiResult returns.
/// </summary>
[Packet(PacketType.COLLECT_BOOK_PERMISSION_SET_REQ, typeof(CollectBookPermissionSetResponse))]
public class CollectBookPermissionSetRequest : RequestPacket
{
	public CollectBookPermissionGetResponse.AccessPermission permission;

	public CollectBookPermissionSetRequest()
	{
	}

	public CollectBookPermissionSetRequest(CollectBookPermissionGetResponse.AccessPermission permission)
	{
		this.permission = permission;
	}
}

[Packet(PacketType.COLLECT_BOOK_PERMISSION_SET_RES)]
public class CollectBookPermissionSetResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ApiResult()
	{
		return result;
	}
}
