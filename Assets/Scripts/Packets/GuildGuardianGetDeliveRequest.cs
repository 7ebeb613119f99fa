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
	public int list;
	public GuardianDeliveData[] infoS;
}
