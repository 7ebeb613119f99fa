/// <summary>
/// Log event request carrying a PvpLogEventTrigger; like the string log event, its attribute names
/// no reply type.
/// </summary>
[Packet(PacketType.LOG_EVENT_PVP_START_REQ)]
public class LogEventPvpStartRequestPacket : RequestPacket
{
	public PvpLogEventTrigger trigger;

	public LogEventPvpStartRequestPacket()
	{
	}

	public LogEventPvpStartRequestPacket(PvpLogEventTrigger trigger)
	{
		this.trigger = trigger;
	}
}
