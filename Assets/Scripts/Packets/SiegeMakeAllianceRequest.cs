/// <summary>
/// Parameterless request whose reply carries only a ServerApiResult.
/// </summary>
[Packet(PacketType.SIEGE_MAKE_ALLIANCE_REQ, typeof(SiegeMakeAllianceResponse))]
public class SiegeMakeAllianceRequest : RequestPacket
{
	public SiegeMakeAllianceRequest()
	{
	}
}

[Packet(PacketType.SIEGE_MAKE_ALLIANCE_RES)]
public class SiegeMakeAllianceResponse : ResponsePacket
{
	public ServerApiResult result;
}
