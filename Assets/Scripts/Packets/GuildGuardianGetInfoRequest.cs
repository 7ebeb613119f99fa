/// <summary>
/// A guardian info request with no fields of its own; the reply holds the GuardianData arrays list
/// and infoS, null until filled.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_GET_INFO_REQ, typeof(GuildGuardianGetInfoResponse))]
public class GuildGuardianGetInfoRequest : RequestPacket
{
	public GuildGuardianGetInfoRequest()
	{
	}
}

[Packet(PacketType.GUILD_GUARDIAN_GET_INFO_RES)]
public class GuildGuardianGetInfoResponse : ResponsePacket
{
	public GuardianData[] list;
	public GuardianData[] infoS;
}
