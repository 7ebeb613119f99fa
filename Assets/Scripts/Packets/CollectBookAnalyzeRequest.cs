/// <summary>
/// Asks for the analysis of one collect-book item, given by a long id. The reply holds two Info
/// objects, info and detail_info, each with a ServerApiResult and an analyze_rate.
/// </summary>
[Packet(PacketType.COLLECT_BOOK_ANALYZE_REQ, typeof(CollectBookAnalyzeResponse))]
public class CollectBookAnalyzeRequest : RequestPacket
{
	public long itemId;

	public CollectBookAnalyzeRequest()
	{
	}

	public CollectBookAnalyzeRequest(long itemId)
	{
		this.itemId = itemId;
	}
}

[Packet(PacketType.COLLECT_BOOK_ANALYZE_RES)]
public class CollectBookAnalyzeResponse : ResponsePacket
{
	public class Info
	{
		public ServerApiResult result;
		public int analyze_rate;

		public Info()
		{
		}

		/// <summary>
		/// Read-only alias of result: api_result and result always give the same value.
		/// </summary>
		public ServerApiResult api_result { get { return result; } }
	}

	public CollectBookAnalyzeResponse.Info info;
	public CollectBookAnalyzeResponse.Info detail_info;
}
