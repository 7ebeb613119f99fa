/// <summary>
/// Empty request, answered by the batch reply type CreationListResponsePacket.
/// </summary>
[Packet(PacketType.CREATE_GET_LIST_REQ, typeof(CreationListResponsePacket))]
public class CreateGetListRequestPacket : RequestPacket
{
	public CreateGetListRequestPacket()
	{
	}
}
