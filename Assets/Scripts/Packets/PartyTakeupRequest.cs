/// <summary>
/// Asks to take up seatNo with a password; the reply's result is a plain int, not a
/// ServerApiResult.
/// </summary>
[Packet(PacketType.PARTY_TAKEUP_REQ, typeof(PartyTakeupResponse))]
public class PartyTakeupRequest : RequestPacket
{
	public int seatNo;
	public string password;

	public PartyTakeupRequest()
	{
	}

	public PartyTakeupRequest(int seatNo, string password)
	{
		this.seatNo = seatNo;
		this.password = password;
	}
}

[Packet(PacketType.PARTY_TAKEUP_RES)]
public class PartyTakeupResponse : ResponsePacket
{
	public int result;
}
