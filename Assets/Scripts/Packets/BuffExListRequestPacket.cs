/// <summary>
/// A request with no fields whose reply lists BuffExInfo entries.
/// </summary>
[Packet(PacketType.BUFF_EX_LIST_REQ, typeof(BuffExListResponsePacket))]
public class BuffExListRequestPacket : RequestPacket
{
	public BuffExListRequestPacket()
	{
	}
}

[Packet(PacketType.BUFF_EX_LIST_RES)]
public class BuffExListResponsePacket : ResponsePacket
{
	public BuffExInfo[] BuffEx;
}
