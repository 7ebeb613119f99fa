/// <summary>
/// Makes a guild payment, either of an item (item_uid, amount, is_garage) or of a plain int
/// payment. The reply exposes api_result.
/// </summary>
[Packet(PacketType.GUILD_PAYMENT_REQ, typeof(GuildPaymentRespons))]
public class GuildPaymentRequest : RequestPacket
{
	public long item_uid;
	public int amount;
	public bool is_garage;
	public int payment;

	public GuildPaymentRequest()
	{
	}

	public GuildPaymentRequest(long item_uid, int amount, bool is_garage)
	{
		this.item_uid = item_uid;
		this.amount = amount;
		this.is_garage = is_garage;
	}

	/// <summary>
	/// Sets only payment; item_uid and amount stay 0 and is_garage stays false.
	/// </summary>
	public GuildPaymentRequest(int payment)
	{
		this.payment = payment;
	}
}

[Packet(PacketType.GUILD_PAYMENT_RES)]
public class GuildPaymentRespons : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult api_result { get { return result; } }
}
