/// <summary>
/// Takes no arguments; the reply lists PartyAcceptInfo entries in infoS, with no result code.
/// </summary>
[Packet(PacketType.PARTY_LIST_ACCEPT_ALL_CHANNEL_REQ, typeof(PartyListAcceptAllChannelResponse))]
public class PartyListAcceptAllChannelRequest : RequestPacket
{
	public PartyListAcceptAllChannelRequest()
	{
	}
}

[Packet(PacketType.PARTY_LIST_ACCEPT_ALL_CHANNEL_RES)]
public class PartyListAcceptAllChannelResponse : ResponsePacket
{
	public PartyAcceptInfo[] infoS;
}
