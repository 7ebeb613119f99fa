/// <summary>
/// Parameterless request; unlike most requests here, its attribute names no reply type.
/// </summary>
[Packet(PacketType.SERVER_DATE_TIME_REQ)]
public class ServerDateTimeRequestPacket : RequestPacket
{
	public ServerDateTimeRequestPacket()
	{
	}
}
