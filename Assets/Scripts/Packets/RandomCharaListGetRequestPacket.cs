/// <summary>
/// A second field-less request under RANDOM_CHARA_LIST_GET_REQ2 that reuses the same response.
/// </summary>
[Packet(PacketType.RANDOM_CHARA_LIST_GET_REQ2, typeof(RandomCharaListGetResponsePacket))]
public class RandomCharaListGetRequestPacket : RequestPacket
{
	public RandomCharaListGetRequestPacket()
	{
	}
}
