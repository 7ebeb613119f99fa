/// <summary>
/// Requests the player's own accepted-party info with an empty body; the reply has two
/// PartyAcceptInfo fields, party_accept_info and AcceptInfo.
/// </summary>
[Packet(PacketType.AREA_PARTY_GET_MY_ACCEPT_PARTY_REQ, typeof(AreaPartyGetMyAcceptPartyResponse))]
public class AreaPartyGetMyAcceptPartyRequest : RequestPacket
{
	public AreaPartyGetMyAcceptPartyRequest()
	{
	}
}

[Packet(PacketType.AREA_PARTY_GET_MY_ACCEPT_PARTY_RES)]
public class AreaPartyGetMyAcceptPartyResponse : ResponsePacket
{
	public PartyAcceptInfo party_accept_info;
	public PartyAcceptInfo AcceptInfo;
}
