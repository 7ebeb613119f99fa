/// <summary>
/// Empty request of type EQUIP_BUFF_LIST_REQ2, and its attribute names no reply type.
/// </summary>
[Packet(PacketType.EQUIP_BUFF_LIST_REQ2)]
public class EquipBuffListRequestPacket : RequestPacket
{
	public EquipBuffListRequestPacket()
	{
	}
}
