/// <summary>
/// Reports an achievement event together with a long value; the reply wraps one ServerApiResult,
/// which GetApiResultInfo returns unchanged.
/// </summary>
[Packet(PacketType.ACHIEVE_EVENT_REQ, typeof(AchieveEventResponsePacket))]
public class AchieveEventRequest : RequestPacket
{
	public AchieveEvent achieveEvent;
	public long value;

	public AchieveEventRequest()
	{
	}

	public AchieveEventRequest(AchieveEvent achieveEvent, long value)
	{
		this.achieveEvent = achieveEvent;
		this.value = value;
	}
}

[Packet(PacketType.ACHIEVE_EVENT_RES)]
public class AchieveEventResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult GetApiResultInfo()
	{
		return result;
	}
}
