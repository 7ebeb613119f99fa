/// <summary>
/// Sends one int value, 0 from the parameterless constructor. The reply holds two GuardianData
/// arrays, list and infoS, each null until filled.
/// </summary>
[Packet(PacketType.GUILD_GUARDIAN_GET_INFO_L_ALLI_REQ, typeof(GuildGuardianGetInfoLAlliResponse))]
public class GuildGuardianGetInfoLAlliRequest : RequestPacket
{
	public int value;

	public GuildGuardianGetInfoLAlliRequest()
	{
	}

	public GuildGuardianGetInfoLAlliRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.GUILD_GUARDIAN_GET_INFO_L_ALLI_RES)]
public class GuildGuardianGetInfoLAlliResponse : ResponsePacket
{
	public GuardianData[] list;
	public GuardianData[] infoS;
}
