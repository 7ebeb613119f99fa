/// <summary>
/// A request with no fields under AUTHENTICATION_SEED_REQ2 that expects the same
/// AuthenticationSeedResponse.
/// </summary>
[Packet(PacketType.AUTHENTICATION_SEED_REQ2, typeof(AuthenticationSeedResponse))]
public class AuthenticationSeedRequestPacket : RequestPacket
{
	public AuthenticationSeedRequestPacket()
	{
	}
}
