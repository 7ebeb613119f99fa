/// <summary>
/// Log event request holding one string; its attribute names no reply type.
/// </summary>
[Packet(PacketType.LOG_EVENT_PVP_GAVE_REQ)]
public class LogEventPvpGaveRequestPacket : RequestPacket
{
	public string arg0;

	public LogEventPvpGaveRequestPacket()
	{
	}

	public LogEventPvpGaveRequestPacket(string arg0)
	{
		this.arg0 = arg0;
	}
}
