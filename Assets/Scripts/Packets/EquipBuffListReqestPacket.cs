/// <summary>
/// Empty request paired with EquipBuffListResponsePacket, whose only content is the buffsEx array,
/// null until filled.
/// </summary>
[Packet(PacketType.EQUIP_BUFF_LIST_REQ, typeof(EquipBuffListResponsePacket))]
public class EquipBuffListReqestPacket : RequestPacket
{
	public EquipBuffListReqestPacket()
	{
	}
}

[Packet(PacketType.EQUIP_BUFF_LIST_RES)]
public class EquipBuffListResponsePacket : ResponsePacket
{
	public BuffExInfo[] buffsEx;
}
