/// <summary>
/// A request with no fields of its own; the reply holds two GuardianDeliveData arrays, list and
/// infoS, each null until filled.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_GET_DELIVE_REQ, typeof(GuildGuardianGetDeliveResponse))]
public class GuildGuardianGetDeliveRequest : RequestPacket
{
	public GuildGuardianGetDeliveRequest()
	{
	}
}

[Packet(PacketType.GUILD_GUARDIAN_GET_DELIVE_RES)]
public class GuildGuardianGetDeliveResponse : ResponsePacket
{
	public GuardianDeliveData[] list;
	public GuardianDeliveData[] infoS;
}
