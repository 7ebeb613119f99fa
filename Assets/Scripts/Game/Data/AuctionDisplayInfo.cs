/// <summary>Number that identifies one street-stall (auction) listing.</summary>
public enum AuctionDisplayNo : long
{
}

/// <summary>Number that identifies one bid (sale record) of the street stall; lists page from one.</summary>
public enum AuctionBidNo : long
{
}

/// <summary>One item listed in the street stall.</summary>
public class AuctionDisplayInfo
{
	public AuctionDisplayNo display_no;
	public int owner_no;
	public int item_no;
	/// <summary>0 for stackable items that have no unique instance.</summary>
	public long item_uid;
	public int build_count;
	public int uneven_type;
	public int unitprice;
	public int first_item_count;
	public int current_item_count;
	public bool has_password;
	/// <summary>The listing's password; empty when it has none.</summary>
	public string password_option;
	public bool premium_flg;
	public bool premium_buyer_flg;
	/// <summary>Hours left before the listing expires.</summary>
	public int rest_hour;
}

/// <summary>One finished sale of a listing.</summary>
public struct AuctionBidInfo
{
	public int buyer_no;
}
