/// <summary>
/// Parameterless request whose reply returns a ServerApiResult with two int fields, lst_get_item
/// and material.
/// </summary>
[Packet(PacketType.SHOP_COURSE_AFFECT_REQ, typeof(ShopCourseAffectResponse))]
public class ShopCourseAffectRequest : RequestPacket
{
	public ShopCourseAffectRequest()
	{
	}
}

[Packet(PacketType.SHOP_COURSE_AFFECT_RES)]
public class ShopCourseAffectResponse : ResponsePacket
{
	public ServerApiResult result;
	public int lst_get_item;
	public int material;
}
