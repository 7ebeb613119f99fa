/// <summary>
/// Request with a single int value, answered with one AllianceData in info rather than an array.
/// </summary>
[Packet(PacketType.SIEGE_GET_ALLIANCE_INFO_REQ, typeof(SiegeGetAllianceInfoResponse))]
public class SiegeGetAllianceInfoRequest : RequestPacket
{
	public int value;

	public SiegeGetAllianceInfoRequest()
	{
	}

	public SiegeGetAllianceInfoRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.SIEGE_GET_ALLIANCE_INFO_RES)]
public class SiegeGetAllianceInfoResponse : ResponsePacket
{
	public AllianceData info;
}
