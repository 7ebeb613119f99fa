/// <summary>
/// Sends an item's unique number, and optionally a display number, under AUCTION_ITEM_DETAIL_REQ.
/// Two reply types are named, one for clothing item info and one for weapon item info.
/// </summary>
[Packet(PacketType.AUCTION_ITEM_DETAIL_REQ, typeof(ItemInfoClothingResponsePacket), typeof(ItemInfoWeaponResponsePacket))]
public class AuctionItemDetailRequest : RequestPacket
{
	public long UniqueNo;
	public long display_no;

	public AuctionItemDetailRequest()
	{
	}

	public AuctionItemDetailRequest(long UniqueNo, long display_no)
	{
		this.UniqueNo = UniqueNo;
		this.display_no = display_no;
	}

	/// <summary>
	/// display_no stays 0 when this constructor is used.
	/// </summary>
	public AuctionItemDetailRequest(long UniqueNo)
	{
		this.UniqueNo = UniqueNo;
	}
}
