/// <summary>
/// Requests a list of auction bids and defines the reply. Each constructor fills only its own
/// subset of fields: an index range with filters, category and search filters, an index range
/// alone, or a bit range. Every field it does not take keeps its default of zero, null or false.
/// The reply class carries two bid arrays and two flags.
/// </summary>
[Packet(PacketType.AUCTION_BID_LIST_REQ, typeof(AuctionBidListRespons))]
public class AuctionBidListRequest : RequestPacket
{
	public int Start;
	public int End;
	public AuctionCategory category;
	public AuctionKeyword auctionKeyword;
	public int arg4;
	public string arg5;
	public AuctionKeyword keyword;
	public int class_type;
	public string search_text;
	public ulong Bit_Start;
	public ulong Bit_End;
	public byte limit;
	public AuctionBidNo start_bid_no;
	public int target_item_no;
	public ItemElementBase.NewItemKind item_category;
	public int player_no;
	public AuctionDisplayNo display_no;

	public AuctionBidListRequest(int Start, int End, AuctionCategory category, AuctionKeyword auctionKeyword, int arg4, string arg5)
	{
		this.Start = Start;
		this.End = End;
		this.category = category;
		this.auctionKeyword = auctionKeyword;
		this.arg4 = arg4;
		this.arg5 = arg5;
	}

	public AuctionBidListRequest(AuctionCategory category, AuctionKeyword keyword, int class_type, string search_text)
	{
		this.category = category;
		this.keyword = keyword;
		this.class_type = class_type;
		this.search_text = search_text;
	}

	/// <summary>The bids from the Start-th to before the End-th (a page of the list).</summary>
	public AuctionBidListRequest(int Start, int End)
	{
		this.Start = Start;
		this.End = End;
	}

	/// <summary>
	/// Sets only Bit_Start and Bit_End as ulong bounds, so Start, End and all filters keep their
	/// defaults.
	/// </summary>
	public AuctionBidListRequest(ulong Bit_Start, ulong Bit_End)
	{
		this.Bit_Start = Bit_Start;
		this.Bit_End = Bit_End;
	}

	/// <summary>
	/// Leaves every field at its default. limit, start_bid_no, target_item_no, item_category,
	/// player_no and display_no are assigned by no constructor and can only be set directly on the
	/// object.
	/// </summary>
	public AuctionBidListRequest()
	{
	}
}

[Packet(PacketType.AUCTION_BID_LIST_RES)]
public class AuctionBidListRespons : ResponsePacket
{
	public AuctionBidInfo[] infoS;
	public bool exist_repeat;
	public AuctionBidInfo[] bid_lists;
	public bool is_finished;
}
