/// <summary>
/// Changes the guild guardian by a long guardianId, 0 from the parameterless constructor. The reply
/// carries only a result code.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_CHANGE_REQ, typeof(GuildGuardianChangeResponse))]
public class GuildGuardianChangeRequest : RequestPacket
{
	public long guardianId;

	public GuildGuardianChangeRequest()
	{
	}

	public GuildGuardianChangeRequest(long guardianId)
	{
		this.guardianId = guardianId;
	}
}

[Packet(PacketType.GUILD_GUARDIAN_CHANGE_RES)]
public class GuildGuardianChangeResponse : ResponsePacket
{
	public ServerApiResult result;
}
