/// <summary>
/// Asks to leave the party; carries no fields and names no reply type.
/// </summary>
[Packet(PacketType.PARTY_LEAVE_REQ)]
public class PartyLeaveRequest : RequestPacket
{
	public PartyLeaveRequest()
	{
	}
}
