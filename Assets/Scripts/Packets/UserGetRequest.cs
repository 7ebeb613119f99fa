[Packet(PacketType.USER_GET_REQ, typeof(UserGetResponse))]
public class UserGetRequest : RequestPacket
{
	public UserGetRequest()
	{
	}
}

[Packet(PacketType.USER_GET_RES)]
public class UserGetResponse : ResponsePacket
{
	public class UserData
	{
		public string battleName;
		public int iconType;
	}

	public ServerApiResult result;
	public UserData user;

	/// <summary>The result as an API code: 0 on success, otherwise the result's number.</summary>
	public class ApiResultCode
	{
		public int api_code;
	}

	public ApiResultCode api_result
	{
		get { return new ApiResultCode { api_code = result == ServerApiResult.Success ? 0 : (int)result }; }
	}
}
