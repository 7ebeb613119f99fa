/// <summary>
/// A creation request with no fields of its own, answered by CreationResponsePacket.
/// </summary>
[Packet(PacketType.CREATE_PARTY_REQ, typeof(CreationResponsePacket))]
public class CreatePartyRequestPacket : CreationRequestObject
{
	public CreatePartyRequestPacket()
	{
	}
}
