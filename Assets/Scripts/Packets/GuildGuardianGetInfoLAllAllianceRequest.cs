/// <summary>
/// A request with no fields of its own; the reply holds two GuardianData arrays, list and infoS,
/// each null until the reply fills it.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_GET_INFO_L_ALL_ALLIANCE_REQ, typeof(GuildGuardianGetInfoLAllAllianceResponse))]
public class GuildGuardianGetInfoLAllAllianceRequest : RequestPacket
{
	public GuildGuardianGetInfoLAllAllianceRequest()
	{
	}
}

[Packet(PacketType.GUILD_GUARDIAN_GET_INFO_L_ALL_ALLIANCE_RES)]
public class GuildGuardianGetInfoLAllAllianceResponse : ResponsePacket
{
	public GuardianData[] list;
	public GuardianData[] infoS;
}
