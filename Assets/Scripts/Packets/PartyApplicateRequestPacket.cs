/// <summary>
/// Applies to join the party described by info (CommonApi.PartyApplicateTask); sent without waiting.
/// </summary>
[Packet(PacketType.PARTY_APPLICATE_REQ)]
public class PartyApplicateRequestPacket : RequestPacket
{
	public PartyAcceptInfo info;
}
