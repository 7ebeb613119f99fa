/// <summary>
/// Takes no arguments; the reply carries its result as a plain int, not a ServerApiResult.
/// </summary>
[Packet(PacketType.PARTY_ORGANIZE_REQ, typeof(PartyOrganizeResponse))]
public class PartyOrganizeRequest : RequestPacket
{
	public PartyOrganizeRequest()
	{
	}
}

[Packet(PacketType.PARTY_ORGANIZE_RES)]
public class PartyOrganizeResponse : ResponsePacket
{
	public int result;
}
