/// <summary>
/// Request sending two ints, value1 and value2, answered by a reply holding only a ServerApiResult.
/// The parameterless constructor leaves both at 0.
/// </summary>
[Packet(PacketType.SIEGE_ALLIANCE_RELEASE_REQ, typeof(SiegeAllianceReleaseResponse))]
public class SiegeAllianceReleaseRequest : RequestPacket
{
	public int value1;
	public int value2;

	public SiegeAllianceReleaseRequest()
	{
	}

	public SiegeAllianceReleaseRequest(int value1, int value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}
}

[Packet(PacketType.SIEGE_ALLIANCE_RELEASE_RES)]
public class SiegeAllianceReleaseResponse : ResponsePacket
{
	public ServerApiResult result;
}
