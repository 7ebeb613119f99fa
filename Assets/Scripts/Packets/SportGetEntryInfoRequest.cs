/// <summary>
/// A request with no fields whose Packet attribute names SportGetEntryInfoResponse, an equally
/// empty reply type, as its answer.
/// </summary>
[Packet(PacketType.SPORT_GET_ENTRY_INFO_REQ, typeof(SportGetEntryInfoResponse))]
public class SportGetEntryInfoRequest : RequestPacket
{
	public SportGetEntryInfoRequest()
	{
	}
}

[Packet(PacketType.SPORT_GET_ENTRY_INFO_RES)]
public class SportGetEntryInfoResponse : ResponsePacket
{
}
