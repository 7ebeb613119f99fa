/// <summary>
/// Empty request to set up defense data; the reply carries only a ServerApiResult.
/// </summary>
[Packet(PacketType.DEFENSE_DATA_INIT_REQ, typeof(DefenseDataInitResponse))]
public class DefenseDataInitRequest : RequestPacket
{
	public DefenseDataInitRequest()
	{
	}
}

[Packet(PacketType.DEFENSE_DATA_INIT_RES)]
public class DefenseDataInitResponse : ResponsePacket
{
	public ServerApiResult result;
}
