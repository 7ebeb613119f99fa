/// <summary>
/// Empty request of the second reset type, which shares EventCharacterResetResponse as its reply.
/// </summary>
[Packet(PacketType.EVENT_CHARACTER_RESET_REQ2, typeof(EventCharacterResetResponse))]
public class EventCharacterResetRequestPacket : RequestPacket
{
	public EventCharacterResetRequestPacket()
	{
	}
}
