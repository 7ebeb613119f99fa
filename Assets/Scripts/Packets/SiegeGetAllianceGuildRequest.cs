/// <summary>
/// Request with a single int value. The reply carries two AllianceData arrays, list and infoS, the
/// same pair that several siege list replies use.
/// </summary>
[Packet(PacketType.SIEGE_GET_ALLIANCE_GUILD_REQ, typeof(SiegeGetAllianceGuildResponse))]
public class SiegeGetAllianceGuildRequest : RequestPacket
{
	public int value;

	public SiegeGetAllianceGuildRequest()
	{
	}

	public SiegeGetAllianceGuildRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.SIEGE_GET_ALLIANCE_GUILD_RES)]
public class SiegeGetAllianceGuildResponse : ResponsePacket
{
	public AllianceData[] list;
	public AllianceData[] infoS;
}
