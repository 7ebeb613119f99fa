/// <summary>
/// Asks for PartyAcceptInfo entries, passing areapartyflg with a latitude and longitude as doubles;
/// the parameterless constructor leaves all three at false and 0.
/// </summary>
[Packet(PacketType.PARTY_LIST_ACCEPT_REQ, typeof(PartyListAcceptResponse))]
public class PartyListAcceptRequest : RequestPacket
{
	public bool areapartyflg;
	public double latitude;
	public double longitude;

	public PartyListAcceptRequest(bool areapartyflg, double latitude, double longitude)
	{
		this.areapartyflg = areapartyflg;
		this.latitude = latitude;
		this.longitude = longitude;
	}

	public PartyListAcceptRequest()
	{
	}
}

[Packet(PacketType.PARTY_LIST_ACCEPT_RES)]
public class PartyListAcceptResponse : ResponsePacket
{
	public PartyAcceptInfo[] infoS;
}
