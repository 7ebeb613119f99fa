/// <summary>
/// A request with no fields, tagged AUTHENTICATION_SEED_REQ. Its reply holds ret and info objects
/// of a nested type.
/// </summary>
[Packet(PacketType.AUTHENTICATION_SEED_REQ, typeof(AuthenticationSeedResponse))]
public class AuthenticationSeedRequest : RequestPacket
{
	public AuthenticationSeedRequest()
	{
	}
}

[Packet(PacketType.AUTHENTICATION_SEED_RES)]
public class AuthenticationSeedResponse : ResponsePacket
{
	/// <summary>
	/// Declares no fields, so ret and info carry no values of their own.
	/// </summary>
	public class AuthenticationSeedInfo
	{
	}

	public AuthenticationSeedResponse.AuthenticationSeedInfo ret;
	public AuthenticationSeedResponse.AuthenticationSeedInfo info;
}
