/// <summary>
/// Sends a guardianId with one int value, both 0 from the parameterless constructor. The reply
/// carries only a result code.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_REBIRTH_REQ, typeof(GuildGuardianRebirthResponse))]
public class GuildGuardianRebirthRequest : RequestPacket
{
	public long guardianId;
	public int value;

	public GuildGuardianRebirthRequest()
	{
	}

	public GuildGuardianRebirthRequest(long guardianId, int value)
	{
		this.guardianId = guardianId;
		this.value = value;
	}
}

[Packet(PacketType.GUILD_GUARDIAN_REBIRTH_RES)]
public class GuildGuardianRebirthResponse : ResponsePacket
{
	public ServerApiResult result;
}
