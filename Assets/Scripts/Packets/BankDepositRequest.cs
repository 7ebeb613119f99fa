/// <summary>
/// Sends one amount under BANK_DEPOSIT_REQ. The reply carries only a ServerApiResult.
/// </summary>
[Packet(PacketType.BANK_DEPOSIT_REQ, typeof(BankDepositResponse))]
public class BankDepositRequest : RequestPacket
{
	public int depositMoney;

	public BankDepositRequest()
	{
	}

	/// <summary>
	/// The amount is an int, so it cannot exceed int.MaxValue.
	/// </summary>
	public BankDepositRequest(int depositMoney)
	{
		this.depositMoney = depositMoney;
	}
}

[Packet(PacketType.BANK_DEPOSIT_RES)]
public class BankDepositResponse : ResponsePacket
{
	public ServerApiResult result;
}
