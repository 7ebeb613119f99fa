/// <summary>
/// Empty request for element-case resistance bonuses. The reply covers six elements: fire, water,
/// wind, earth, light and dark. Each has a plain regist_ value next to a soulgem_regist_ value, all
/// ints.
/// </summary>
[Packet(PacketType.ELEMENT_CASE_GET_ADD_STATUS_REQ, typeof(ElementCaseGetAddStatusResponse))]
public class ElementCaseGetAddStatusRequest : RequestPacket
{
	public ElementCaseGetAddStatusRequest()
	{
	}
}

[Packet(PacketType.ELEMENT_CASE_GET_ADD_STATUS_RES)]
public class ElementCaseGetAddStatusResponse : ResponsePacket
{
	public int regist_fire;
	public int soulgem_regist_fire;
	public int regist_water;
	public int soulgem_regist_water;
	public int regist_wind;
	public int soulgem_regist_wind;
	public int regist_earth;
	public int soulgem_regist_earth;
	public int regist_light;
	public int soulgem_regist_light;
	public int regist_dark;
	public int soulgem_regist_dark;
}
