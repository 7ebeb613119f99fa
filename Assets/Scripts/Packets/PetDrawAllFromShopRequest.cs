[Packet(PacketType.PET_DRAW_ALL_FROM_SHOP_REQ, typeof(PetDrawAllFromShopResponse))]
public class PetDrawAllFromShopRequest : RequestPacket
{
	/// <summary>Which pets the call is about (the web API passes 2).</summary>
	public int kind;

	public PetDrawAllFromShopRequest(int kind)
	{
		this.kind = kind;
	}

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
