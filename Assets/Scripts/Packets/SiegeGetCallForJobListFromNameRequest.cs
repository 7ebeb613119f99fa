/// <summary>
/// Request carrying a name string, with a reply shaped like SiegeGetCallForJobListResponse: two
/// AllianceData arrays, list and infoS. The parameterless constructor leaves name null.
/// </summary>
[Packet(PacketType.SIEGE_GET_CALL_FOR_JOB_LIST_FROM_NAME_REQ, typeof(SiegeGetCallForJobListFromNameResponse))]
public class SiegeGetCallForJobListFromNameRequest : RequestPacket
{
	public string name;

	public SiegeGetCallForJobListFromNameRequest()
	{
	}

	public SiegeGetCallForJobListFromNameRequest(string name)
	{
		this.name = name;
	}
}

[Packet(PacketType.SIEGE_GET_CALL_FOR_JOB_LIST_FROM_NAME_RES)]
public class SiegeGetCallForJobListFromNameResponse : ResponsePacket
{
	public AllianceData[] list;
	public AllianceData[] infoS;
}
