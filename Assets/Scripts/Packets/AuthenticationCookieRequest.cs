/// <summary>
/// Sends one cookie string under AUTHENTICATION_COOKIE_REQ. The reply holds two objects of one
/// nested type, ret and info, and each has a single int named isAuthentication.
/// </summary>
[Packet(PacketType.AUTHENTICATION_COOKIE_REQ, typeof(AuthenticationCookieResponse))]
public class AuthenticationCookieRequest : RequestPacket
{
	public string cookie;

	public AuthenticationCookieRequest()
	{
	}

	public AuthenticationCookieRequest(string cookie)
	{
		this.cookie = cookie;
	}
}

[Packet(PacketType.AUTHENTICATION_COOKIE_RES)]
public class AuthenticationCookieResponse : ResponsePacket
{
	/// <summary>
	/// Holds an int rather than a bool, so the value is kept as the number it was read as.
	/// </summary>
	public class AuthenticationCookieInfo
	{
		public int isAuthentication;
	}

	public AuthenticationCookieResponse.AuthenticationCookieInfo ret;
	public AuthenticationCookieResponse.AuthenticationCookieInfo info;
}
