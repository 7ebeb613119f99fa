/// <summary>
/// Request carrying a player_no byte that its constructor never sets. The reply's ret property
/// returns the same result field.
/// </summary>
[Packet(PacketType.EVENT_CHARACTER_RESET_REQ, typeof(EventCharacterResetResponse))]
public class EventCharacterResetRequest : RequestPacket
{
	public byte player_no;

	public EventCharacterResetRequest()
	{
	}
}

[Packet(PacketType.EVENT_CHARACTER_RESET_RES)]
public class EventCharacterResetResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ret { get { return result; } }
}
