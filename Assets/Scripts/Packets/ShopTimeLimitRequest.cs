[Packet(PacketType.SHOP_TIME_LIMIT_REQ)]
public class ShopTimeLimitRequest : RequestPacket
{
	public ShopTimeLimitRequest()
	{
	}
}
