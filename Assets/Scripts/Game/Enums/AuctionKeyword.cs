/// <summary>Keyword filter of a street-stall search.</summary>
public enum AuctionKeyword
{
	NONE = 0,
}
