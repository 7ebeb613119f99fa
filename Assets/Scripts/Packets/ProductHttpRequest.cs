[Packet(PacketType.PRODUCT_HTTP_REQ)]
public class ProductHttpRequest : RequestPacket
{
	public ProductHttpRequest()
	{
	}
}
