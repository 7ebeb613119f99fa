/// <summary>
/// Carries the settings for putting an item up for auction under AUCTION_UPLOAD_REQ. These are the
/// item, inventory, two gold figures, timing, amounts and optional limits. The reply,
/// AuctionUploadRespons, holds only a ServerApiResult, which GetResult returns.
/// </summary>
[Packet(PacketType.AUCTION_UPLOAD_REQ, typeof(AuctionUploadRespons))]
public class AuctionUploadRequest : RequestPacket
{
	public long uniqueNo;
	public InventoryType inventory_type;
	public int default_gold;
	public int buyout_gold;
	public string time_type;
	public int finish_time;
	public bool from_garage;
	public int amount;
	public int unitprice;
	/// <summary>
	/// Nullable, so a limit can be left as null instead of 0. limit_chara_no and premium_uid are
	/// nullable in the same way.
	/// </summary>
	public int? limit_guild_no;
	public int? limit_chara_no;
	public string password;
	public long? premium_uid;
	public bool is_premium_buyer;

	public AuctionUploadRequest()
	{
	}

	/// <summary>
	/// Fills the six listing basics. Every other field keeps its default: 0 for the numbers and
	/// false for the bools, with null for password and the nullable fields.
	/// </summary>
	public AuctionUploadRequest(long uniqueNo, InventoryType inventory_type, int default_gold, int buyout_gold, string time_type, int finish_time)
	{
		this.uniqueNo = uniqueNo;
		this.inventory_type = inventory_type;
		this.default_gold = default_gold;
		this.buyout_gold = buyout_gold;
		this.time_type = time_type;
		this.finish_time = finish_time;
	}
}

[Packet(PacketType.AUCTION_UPLOAD_RES)]
public class AuctionUploadRespons : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Returns result unchanged.
	/// </summary>
	public ServerApiResult GetResult()
	{
		return result;
	}
}
