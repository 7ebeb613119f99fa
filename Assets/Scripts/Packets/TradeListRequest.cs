/// <summary>
/// Asks for a list of trades of the kind given by listType, using two ints and a long array, and
/// receives TradeDisplayInfo entries with an other_created flag, which the response also exposes as
/// infoS and exist_repeat.
/// </summary>
[Packet(PacketType.TRADE_LIST_REQ, typeof(TradeListResponse))]
public class TradeListRequest : RequestPacket
{
	/// <summary>
	/// Members are numbered from 0 in order, so Received is 0 and SelectDisplayNo is 5, and
	/// reordering them changes the numbers sent.
	/// </summary>
	public enum ListType
	{
		Received,
		RequestDisplayNo,
		DisplayNo,
		Send,
		EXCHANGE,
		SelectDisplayNo,
	}

	public int value1;
	public int value2;
	public TradeListRequest.ListType listType;
	public long[] values;

	public TradeListRequest()
	{
	}

	/// <summary>
	/// TradePacket.TradeList passes search_index, 100, SelectDisplayNo and a five-entry values
	/// array, so search_index 200 sends value1 200 and value2 100.
	/// </summary>
	public TradeListRequest(int value1, int value2, TradeListRequest.ListType listType, long[] values)
	{
		this.value1 = value1;
		this.value2 = value2;
		this.listType = listType;
		this.values = values;
	}
}

[Packet(PacketType.TRADE_LIST_RES)]
public class TradeListResponse : ResponsePacket
{
	/// <summary>The trades as the server API tasks read them.</summary>
	public TradeListResponse.TradeDisplayInfo[] infoS { get { return display_info; } }

	/// <summary>The reply's flag that more trades follow (other_created), as the server API tasks read it.</summary>
	public bool exist_repeat { get { return other_created; } }

	/// <summary>
	/// TradeDisplayInfo is a struct, so a fresh element holds zeros, false flags and null arrays.
	/// </summary>
	public struct TradeDisplayInfo
	{
		public long exchange_display_no;
		public long display_no;
		public long request_display_no;
		public bool finished;
		public bool refused;
		public int create_date;
		public int owner_player_no;
		public MinimumItemInfo[] itemS;
		public bool[] used_premium_flgS;
		public long money;
		public int commission_amount;
		public int limit_player_no;
	}

	/// <summary>
	/// infoS returns this same array, so a change made to an element through either name shows in
	/// both.
	/// </summary>
	public TradeListResponse.TradeDisplayInfo[] display_info;
	public bool other_created;
}
