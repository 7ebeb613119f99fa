/// <summary>
/// Sends two longs and a flag and receives a ServerApiResult.
/// </summary>
[Packet(PacketType.TRADE_DOWNLOAD_REQ, typeof(TradeDownloadResponse))]
public class TradeDownloadRequest : RequestPacket
{
	public long value1;
	public long value2;
	public bool flag;

	public TradeDownloadRequest()
	{
	}

	/// <summary>
	/// TradePacket.TradeDownload passes the trade id, widened to long, as value1, with 0 and false
	/// for the rest, so trade 42 sends (42, 0, false).
	/// </summary>
	public TradeDownloadRequest(long value1, long value2, bool flag)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.flag = flag;
	}
}

[Packet(PacketType.TRADE_DOWNLOAD_RES)]
public class TradeDownloadResponse : ResponsePacket
{
	public ServerApiResult result;
}
