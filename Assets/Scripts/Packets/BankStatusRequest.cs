/// <summary>
/// A request with no fields whose reply, BankStatusResponse, reports the balance.
/// </summary>
[Packet(PacketType.BANK_STATUS_REQ, typeof(BankStatusResponse))]
public class BankStatusRequest : RequestPacket
{
	public BankStatusRequest()
	{
	}
}

[Packet(PacketType.BANK_STATUS_RES)]
public class BankStatusResponse : ResponsePacket
{
	/// <summary>
	/// A long, while deposit and withdrawal amounts are ints.
	/// </summary>
	public long money;
}
