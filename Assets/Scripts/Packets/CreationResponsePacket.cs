/// <summary>
/// Reply shared by the single creation requests, and the element type of
/// CreationListResponsePacket.list.
/// </summary>
[Packet(PacketType.CREATION_RES)]
public class CreationResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public bool created_in_garage;
	public int amount;
	public int item_no;
}
