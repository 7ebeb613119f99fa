/// <summary>
/// ITEM_TYPE_ENHANCES request, filled either with an item type plus an id array and a material
/// array, or with an item id and a value. The reply is shared with the REQ2 request and exposes its
/// API result as ret.
/// </summary>
[Packet(PacketType.ITEM_TYPE_ENHANCES_REQ, typeof(ItemTypeEnhancesResponse))]
public class ItemTypeEnhancesRequest : RequestPacket
{
	public ItemType item_type;
	public long[] longs;
	public ItemEnhanceMaterial[] itemEnhanceMaterials;
	public long itemId;
	public int value;

	/// <summary>
	/// The arrays are kept by reference, and itemId and value stay 0.
	/// </summary>
	public ItemTypeEnhancesRequest(ItemType item_type, long[] longs, ItemEnhanceMaterial[] itemEnhanceMaterials)
	{
		this.item_type = item_type;
		this.longs = longs;
		this.itemEnhanceMaterials = itemEnhanceMaterials;
	}

	public ItemTypeEnhancesRequest(long itemId, int value)
	{
		this.itemId = itemId;
		this.value = value;
	}

	public ItemTypeEnhancesRequest()
	{
	}
}

[Packet(PacketType.ITEM_TYPE_ENHANCES_RES)]
public class ItemTypeEnhancesResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult ret { get { return result; } }
}
