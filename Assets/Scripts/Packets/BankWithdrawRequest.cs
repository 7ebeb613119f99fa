/// <summary>
/// Sends one int amount under BANK_WITHDRAW_REQ. The reply carries only a ServerApiResult.
/// </summary>
[Packet(PacketType.BANK_WITHDRAW_REQ, typeof(BankWithdrawResponse))]
public class BankWithdrawRequest : RequestPacket
{
	public int withdrawMoney;

	public BankWithdrawRequest()
	{
	}

	/// <summary>
	/// Amounts are limited to the int range, like the deposit.
	/// </summary>
	public BankWithdrawRequest(int withdrawMoney)
	{
		this.withdrawMoney = withdrawMoney;
	}
}

[Packet(PacketType.BANK_WITHDRAW_RES)]
public class BankWithdrawResponse : ResponsePacket
{
	public ServerApiResult result;
}
