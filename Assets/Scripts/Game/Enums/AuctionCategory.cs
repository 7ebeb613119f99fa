/// <summary>Category of a street-stall listing search; the values are the item kinds (ItemElementBase.NewItemKind).</summary>
public enum AuctionCategory
{
}
