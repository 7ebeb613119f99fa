/// <summary>
/// Requests a list of auction listings and defines the reply. The constructors cover an index range
/// with filters, category and search filters, an index range alone, or a category alone. Each one
/// leaves the fields it does not take at their defaults. The reply carries two listing arrays and
/// two flags.
/// </summary>
[Packet(PacketType.AUCTION_DISPLAY_LIST_REQ, typeof(AuctionDisplayListRespons))]
public class AuctionDisplayListRequest : RequestPacket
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
	public bool by_own;
	public byte recent_count;
	public byte limit;
	public int[] item_noS;
	public ushort item_no_min;
	public ushort item_no_max;
	public AuctionOrder order;
	public int order_start_index;
	public int min_money;
	public int max_money;
	public bool isIgnoreTicket;
	public bool isIgnorePasswordProduct;

	public AuctionDisplayListRequest(int Start, int End, AuctionCategory category, AuctionKeyword auctionKeyword, int arg4, string arg5)
	{
		this.Start = Start;
		this.End = End;
		this.category = category;
		this.auctionKeyword = auctionKeyword;
		this.arg4 = arg4;
		this.arg5 = arg5;
	}

	public AuctionDisplayListRequest(AuctionCategory category, AuctionKeyword keyword, int class_type, string search_text)
	{
		this.category = category;
		this.keyword = keyword;
		this.class_type = class_type;
		this.search_text = search_text;
	}

	public AuctionDisplayListRequest(int Start, int End)
	{
		this.Start = Start;
		this.End = End;
	}

	/// <summary>
	/// Sets category alone, so every range, price and search field stays at zero, null or false.
	/// </summary>
	public AuctionDisplayListRequest(AuctionCategory category)
	{
		this.category = category;
	}

	/// <summary>
	/// No constructor assigns by_own, item_noS, order, min_money, max_money or the two ignore
	/// flags. These can only be set by assigning them directly, for example after this constructor.
	/// </summary>
	public AuctionDisplayListRequest()
	{
	}
}

[Packet(PacketType.AUCTION_DISPLAY_LIST_RES)]
public class AuctionDisplayListRespons : ResponsePacket
{
	public AuctionDisplayInfo[] infoS;
	public bool exist_repeat;
	public AuctionDisplayInfo[] display_lists;
	public bool is_finished;
}
