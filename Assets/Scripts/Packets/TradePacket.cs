/// <summary>
/// Trade board requests of the server API tasks, mapped onto the trade packets' fields.
/// </summary>
public static class TradePacket
{
	/// <summary>
	/// Puts up a new trade (display no 0, open to anyone) offering available_number of the item.
	/// The comment and the items asked in exchange do not go out.
	/// </summary>
	public static RequestPacket TradeUpload(ServerApiCallTask task, int result_item_id, string comment, ItemCounter[] exchange_item_s, int available_number)
	{
		MinimumItemInfo item = new MinimumItemInfo();
		item.item_no = result_item_id;
		item.item_amount = available_number;
		return new TradeUploadRequest(0L, 0, false, 0, new MinimumItemInfo[] { item }, new long[0]);
	}

	/// <summary>Closes the trade with no answering listing (exchange display no 0), into the bag.</summary>
	public static RequestPacket TradeDownload(ServerApiCallTask task, int trade_id, int account_id, int result_item_id, string comment, ItemCounter[] exchange_item_s, int number)
	{
		return new TradeDownloadRequest(trade_id, 0L, false);
	}

	/// <summary>Exchanges on the trade (exchange display no 0); the count does not go out.</summary>
	public static RequestPacket TradeExchange(ServerApiCallTask task, int trade_id, int number)
	{
		return new TradeExchangeRequest(trade_id, 0L);
	}

	/// <summary>
	/// A page of 100 trades from search_index; the table, category, quality, item looked for and
	/// whether only open trades count go in values, in that order.
	/// </summary>
	public static RequestPacket TradeList(ServerApiCallTask task, int table_type, int category_type, int quality_type, int target_item_id, int search_index, int serchable)
	{
		return new TradeListRequest(search_index, 100, TradeListRequest.ListType.SelectDisplayNo, new long[] { table_type, category_type, quality_type, target_item_id, serchable });
	}
}
