/// <summary>
/// Request carrying game_product_id and value2, answered by a ServerApiResult and an array of
/// AdditionalStatus_New entries.
/// </summary>
[Packet(PacketType.SHOP_RANDOM_STATUS_PRODUCT_GAIN_REQ, typeof(ShopRandomStatusProductGainResponse))]
public class ShopRandomStatusProductGainRequest : RequestPacket
{
	public int game_product_id;
	public int value2;

	public ShopRandomStatusProductGainRequest()
	{
	}

	public ShopRandomStatusProductGainRequest(int game_product_id, int value2)
	{
		this.game_product_id = game_product_id;
		this.value2 = value2;
	}
}

[Packet(PacketType.SHOP_RANDOM_STATUS_PRODUCT_GAIN_RES)]
public class ShopRandomStatusProductGainResponse : ResponsePacket
{
	public ServerApiResult result;
	/// <summary>
	/// Uses the AdditionalStatus_New type nested in InventoryListResponsePacket rather than a type
	/// of its own.
	/// </summary>
	public InventoryListResponsePacket.AdditionalStatus_New[] additional_status;

	public ServerApiResult ApiResult()
	{
		return result;
	}
}
