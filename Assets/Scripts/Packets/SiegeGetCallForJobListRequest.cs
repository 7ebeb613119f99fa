/// <summary>
/// Parameterless counterpart of SiegeGetCallForJobListFromNameRequest; its reply has the same list
/// and infoS AllianceData arrays.
/// </summary>
[Packet(PacketType.SIEGE_GET_CALL_FOR_JOB_LIST_REQ, typeof(SiegeGetCallForJobListResponse))]
public class SiegeGetCallForJobListRequest : RequestPacket
{
	public SiegeGetCallForJobListRequest()
	{
	}
}

[Packet(PacketType.SIEGE_GET_CALL_FOR_JOB_LIST_RES)]
public class SiegeGetCallForJobListResponse : ResponsePacket
{
	public AllianceData[] list;
	public AllianceData[] infoS;
}
