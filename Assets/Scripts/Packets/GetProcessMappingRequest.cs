/// <summary>
/// A request with no fields of its own; the reply holds a ServerMappingInfo array in infoS, null
/// until filled.
/// </summary>
[Packet(PacketType.GET_PROCESS_MAPPING_REQ, typeof(GetProcessMappingResponse))]
public class GetProcessMappingRequest : RequestPacket
{
	public GetProcessMappingRequest()
	{
	}
}

[Packet(PacketType.GET_PROCESS_MAPPING_RES)]
public class GetProcessMappingResponse : ResponsePacket
{
	public ServerMappingInfo[] infoS;
}
