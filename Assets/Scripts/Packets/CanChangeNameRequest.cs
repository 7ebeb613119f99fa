/// <summary>
/// A request with no fields. Its reply pairs a ServerApiResult with an int rest_sec.
/// </summary>
[Packet(PacketType.CAN_CHANGE_NAME_REQ, typeof(CanChangeNameResponse))]
public class CanChangeNameRequest : RequestPacket
{
	public CanChangeNameRequest()
	{
	}
}

[Packet(PacketType.CAN_CHANGE_NAME_RES)]
public class CanChangeNameResponse : ResponsePacket
{
	public ServerApiResult result;
	public int rest_sec;
}
