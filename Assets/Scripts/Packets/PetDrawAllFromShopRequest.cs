[Packet(PacketType.PET_DRAW_ALL_FROM_SHOP_REQ, typeof(PetDrawAllFromShopResponse))]
public class PetDrawAllFromShopRequest : RequestPacket
{
	public PetDrawAllFromShopRequest()
	{
	}
}

[Packet(PacketType.PET_DRAW_ALL_FROM_SHOP_RES)]
public class PetDrawAllFromShopResponse : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult apiResult { get { return result; } }
}
