/// <summary>
/// Sends two numbers, a flag, a third number, an item array and a long array, and receives a
/// ServerApiResult.
/// </summary>
[Packet(PacketType.TRADE_UPLOAD_REQ, typeof(TradeUploadResponse))]
public class TradeUploadRequest : RequestPacket
{
	public long value1;
	public int value2;
	public bool flag;
	public int value3;
	public MinimumItemInfo[] items;
	public long[] values;

	public TradeUploadRequest()
	{
	}

	/// <summary>
	/// TradePacket.TradeUpload passes value1, value2 and value3 as 0 and flag as false, one
	/// MinimumItemInfo for the offered item and its count, and an empty, non-null values array.
	/// </summary>
	public TradeUploadRequest(long value1, int value2, bool flag, int value3, MinimumItemInfo[] items, long[] values)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.flag = flag;
		this.value3 = value3;
		this.items = items;
		this.values = values;
	}
}

[Packet(PacketType.TRADE_UPLOAD_RES)]
public class TradeUploadResponse : ResponsePacket
{
	public ServerApiResult result;
}
