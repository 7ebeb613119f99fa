/// <summary>
/// Carries one auction download request, tagged AUCTION_DOWNLOAD_REQ with AuctionDownloadRespons as
/// its reply type. The request holds a listing number, a gold figure and optional settings. The
/// reply holds a ServerApiResult and two int amounts.
/// </summary>
[Packet(PacketType.AUCTION_DOWNLOAD_REQ, typeof(AuctionDownloadRespons))]
public class AuctionDownloadRequest : RequestPacket
{
	public long auctionNo;
	public int buyout_gold;
	public AuctionDisplayNo auction_display_no;
	public int amount;
	public bool to_garage;
	public string password;
	public long premiumticket_uid;

	public AuctionDownloadRequest()
	{
	}

	/// <summary>
	/// Only auctionNo and buyout_gold are filled. The other fields keep their defaults: 0, false or
	/// null.
	/// </summary>
	public AuctionDownloadRequest(long auctionNo, int buyout_gold)
	{
		this.auctionNo = auctionNo;
		this.buyout_gold = buyout_gold;
	}

	/// <summary>
	/// buyout_gold stays 0 here.
	/// </summary>
	public AuctionDownloadRequest(long auctionNo)
	{
		this.auctionNo = auctionNo;
	}
}

[Packet(PacketType.AUCTION_DOWNLOAD_RES)]
public class AuctionDownloadRespons : ResponsePacket
{
	public ServerApiResult result;
	public int gain_money;
	public int unitprice;

	/// <summary>
	/// Returns the result field as it was read, with no check or conversion.
	/// </summary>
	public ServerApiResult GetResult()
	{
		return result;
	}
}
