/// <summary>
/// Levels up the guardian chosen by a long guardianId, 0 from the parameterless constructor. The
/// reply carries only a result code.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_LV_UP_REQ, typeof(GuildGuardianLvUpResponse))]
public class GuildGuardianLvUpRequest : RequestPacket
{
	public long guardianId;

	public GuildGuardianLvUpRequest()
	{
	}

	public GuildGuardianLvUpRequest(long guardianId)
	{
		this.guardianId = guardianId;
	}
}

[Packet(PacketType.GUILD_GUARDIAN_LV_UP_RES)]
public class GuildGuardianLvUpResponse : ResponsePacket
{
	public ServerApiResult result;
}
