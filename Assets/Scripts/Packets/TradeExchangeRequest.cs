/// <summary>
/// Sends two longs and receives a ServerApiResult.
/// </summary>
[Packet(PacketType.TRADE_EXCHANGE_REQ, typeof(TradeExchangeResponse))]
public class TradeExchangeRequest : RequestPacket
{
	public long value1;
	public long value2;

	public TradeExchangeRequest()
	{
	}

	/// <summary>
	/// TradePacket.TradeExchange passes its trade id as value1 and 0 as value2, so trade 7 sends
	/// (7, 0).
	/// </summary>
	public TradeExchangeRequest(long value1, long value2)
	{
		this.value1 = value1;
		this.value2 = value2;
	}
}

[Packet(PacketType.TRADE_EXCHANGE_RES)]
public class TradeExchangeResponse : ResponsePacket
{
	public ServerApiResult result;
}
