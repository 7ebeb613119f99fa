/// <summary>
/// Requests achievement statuses with an empty body; the reply holds an array of AchieveStatus
/// entries.
/// </summary>
[Packet(PacketType.ACHIEVE_STATUS_LIST_REQ, typeof(AchieveStatusListResponsePacket))]
public class AchieveStatusListRequest : RequestPacket
{
	public AchieveStatusListRequest()
	{
	}
}

[Packet(PacketType.ACHIEVE_STATUS_LIST_RES)]
public class AchieveStatusListResponsePacket : ResponsePacket
{
	public AchieveStatus[] achieve_status;
}
