/// <summary>Asks for the shop products.</summary>
[Packet(PacketType.PRODUCT_HTTP_REQ)]
public class ProductHttpRequest : RequestPacket, IShopWebService
{
	public string apiPath { get { return "/payment/api/v1/products/items"; } }

	public ProductHttpRequest()
	{
	}
}
