/// <summary>Sort order of a street-stall listing search.</summary>
public enum AuctionOrder
{
	NONE = 0,
	NEW_ITEM = 1,
	PRICE_ASC = 2,
	PRICE_DESC = 3,
}
