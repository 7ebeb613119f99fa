/// <summary>
/// Releases the guardian chosen by a long guardianId, 0 from the parameterless constructor. The
/// reply carries only a result code.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_RELEASE_REQ, typeof(GuildGuardianReleaseResponse))]
public class GuildGuardianReleaseRequest : RequestPacket
{
	public long guardianId;

	public GuildGuardianReleaseRequest()
	{
	}

	public GuildGuardianReleaseRequest(long guardianId)
	{
		this.guardianId = guardianId;
	}
}

[Packet(PacketType.GUILD_GUARDIAN_RELEASE_RES)]
public class GuildGuardianReleaseResponse : ResponsePacket
{
	public ServerApiResult result;
}
