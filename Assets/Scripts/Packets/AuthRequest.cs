using System;

[Packet(PacketType.AUTH_REQ, typeof(AuthResponse))]
public class AuthRequest : RequestPacket
{
	public enum RequestType
	{
	}

	public int request_header;
	public string auth_key;
	public AccountInfo accinfo;
	public ProxyWebSiteCode proxyWebSiteCode;

	public AuthRequest(AccountInfo accinfo, ProxyWebSiteCode proxyWebSiteCode)
	{
		this.accinfo = accinfo;
		this.proxyWebSiteCode = proxyWebSiteCode;
	}

	public AuthRequest()
	{
	}

	/// <summary>
	/// The error to hand to the caller when the server refused the sign-in with a status, or null.
	/// </summary>
	public static object ErrorLogic(AuthResponse response)
	{
		if (response.status != 0)
		{
			return new ErrorResult(response.status);
		}
		return null;
	}
}

[Packet(PacketType.AUTH_RES)]
public class AuthResponse : ResponsePacket
{
	/// <summary>
	/// What the authentication service returned with the sign-in: the refresh token to keep.
	/// </summary>
	public class ResponseBody
	{
		public string garnorexToken;
	}

	public ResponseBody responsePacket;
	public bool gmFlag;
	public DeserializeError inResult;
	public int status;
	public int inBanLevelNo;
	public bool isBanAccountMove;
	public int banLostHour;
	public string accountCreateTime;
	public int banLevel;
	public bool isInspection;
	public int banTradeLostHour;
	public DateTime banStartTime;
	public string tosAgreeTime;
}
