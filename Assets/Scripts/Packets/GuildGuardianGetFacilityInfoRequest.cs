/// <summary>
/// A request with no fields of its own for guardian facility info. The reply holds two FacilityData
/// arrays, list and infoS, each null until filled.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_GET_FACILITY_INFO_REQ, typeof(GuildGuardianGetFacilityInfoResponse))]
public class GuildGuardianGetFacilityInfoRequest : RequestPacket
{
	public GuildGuardianGetFacilityInfoRequest()
	{
	}
}

[Packet(PacketType.GUILD_GUARDIAN_GET_FACILITY_INFO_RES)]
public class GuildGuardianGetFacilityInfoResponse : ResponsePacket
{
	public FacilityData[] list;
	public FacilityData[] infoS;
}
