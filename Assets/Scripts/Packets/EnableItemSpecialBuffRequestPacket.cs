[Packet(PacketType.ENABLE_ITEM_SPECIAL_BUFF_REQ, typeof(EnableItemSpecialBuffResponsePacket))]
public class EnableItemSpecialBuffRequestPacket : RequestPacket
{
	public EnableItemSpecialBuffRequestPacket()
	{
	}
}

[Packet(PacketType.ENABLE_ITEM_SPECIAL_BUFF_RES)]
public class EnableItemSpecialBuffResponsePacket : ResponsePacket
{
	public int[] InfoList;
}
