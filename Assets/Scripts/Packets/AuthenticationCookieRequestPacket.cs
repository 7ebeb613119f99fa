/// <summary>
/// A second cookie request, tagged AUTHENTICATION_COOKIE_REQ2. It has the same single cookie field
/// and expects the same AuthenticationCookieResponse.
/// </summary>
[Packet(PacketType.AUTHENTICATION_COOKIE_REQ2, typeof(AuthenticationCookieResponse))]
public class AuthenticationCookieRequestPacket : RequestPacket
{
	public string cookie;

	public AuthenticationCookieRequestPacket()
	{
	}

	public AuthenticationCookieRequestPacket(string cookie)
	{
		this.cookie = cookie;
	}
}
