/// <summary>
/// A second empty status-list request, answered by the same reply class.
/// </summary>
[Packet(PacketType.ACHIEVE_STATUS_LIST_REQ2, typeof(AchieveStatusListResponsePacket))]
public class AchieveStatusListRequestPacket : RequestPacket
{
	public AchieveStatusListRequestPacket()
	{
	}
}
