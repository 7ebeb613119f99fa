/// <summary>
/// Sends three ints, value1 to value3, all 0 from the parameterless constructor. The reply carries
/// only a result code.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_DELIVE_REQ, typeof(GuildGuardianDeliveResponse))]
public class GuildGuardianDeliveRequest : RequestPacket
{
	public int value1;
	public int value2;
	public int value3;

	public GuildGuardianDeliveRequest()
	{
	}

	public GuildGuardianDeliveRequest(int value1, int value2, int value3)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.value3 = value3;
	}
}

[Packet(PacketType.GUILD_GUARDIAN_DELIVE_RES)]
public class GuildGuardianDeliveResponse : ResponsePacket
{
	public ServerApiResult result;
}
