/// <summary>
/// Parameterless request whose reply holds the AllianceData arrays list and infoS.
/// </summary>
[Packet(PacketType.SIEGE_GET_APP_LIST_REQ, typeof(SiegeGetAppListResponse))]
public class SiegeGetAppListRequest : RequestPacket
{
	public SiegeGetAppListRequest()
	{
	}
}

[Packet(PacketType.SIEGE_GET_APP_LIST_RES)]
public class SiegeGetAppListResponse : ResponsePacket
{
	public AllianceData[] list;
	public AllianceData[] infoS;
}
