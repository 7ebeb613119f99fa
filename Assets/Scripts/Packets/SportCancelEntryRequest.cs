/// <summary>
/// Parameterless request paired with a reply that has no fields.
/// </summary>
[Packet(PacketType.SPORT_CANCEL_ENTRY_REQ, typeof(SportCancelEntryResponse))]
public class SportCancelEntryRequest : RequestPacket
{
	public SportCancelEntryRequest()
	{
	}
}

[Packet(PacketType.SPORT_CANCEL_ENTRY_RES)]
public class SportCancelEntryResponse : ResponsePacket
{
}
