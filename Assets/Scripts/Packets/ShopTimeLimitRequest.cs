/// <summary>Asks for the area-limited gacha of an area.</summary>
[Packet(PacketType.SHOP_TIME_LIMIT_REQ)]
public class ShopTimeLimitRequest : RequestPacket, IShopWebService
{
	public string apiPath { get { return "/payment/api/v1/gacha/time_limit"; } }

	public ShopTimeLimitRequest()
	{
	}
}
