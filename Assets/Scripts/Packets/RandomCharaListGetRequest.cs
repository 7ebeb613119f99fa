/// <summary>
/// A field-less request answered by an array of Element entries; Element, nested in the response,
/// declares no members.
/// </summary>
[Packet(PacketType.RANDOM_CHARA_LIST_GET_REQ, typeof(RandomCharaListGetResponsePacket))]
public class RandomCharaListGetRequest : RequestPacket
{
	public RandomCharaListGetRequest()
	{
	}
}

[Packet(PacketType.RANDOM_CHARA_LIST_GET_RES)]
public class RandomCharaListGetResponsePacket : ResponsePacket
{
	public class Element
	{
	}

	public RandomCharaListGetResponsePacket.Element[] attribute;
}
