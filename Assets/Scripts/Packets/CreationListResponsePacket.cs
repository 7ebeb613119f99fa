[Packet(PacketType.CREATION_LIST_RES)]
public class CreationListResponsePacket : ResponsePacket
{
	/// <summary>
	/// One result per creation of the batch, in request order.
	/// </summary>
	public CreationResponsePacket[] list;
}
