/// <summary>
/// An empty profile request linked to a response type with no fields.
/// </summary>
[Packet(PacketType.PROFILE_REQ, typeof(ProfileResponsePacket))]
public class ProfileRequestPacket : RequestPacket
{
	public ProfileRequestPacket()
	{
	}
}

[Packet(PacketType.PROFILE_RES)]
public class ProfileResponsePacket : ResponsePacket
{
}
