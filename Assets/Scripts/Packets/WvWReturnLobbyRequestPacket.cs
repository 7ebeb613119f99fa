/// <summary>
/// Payload-free alternate request sharing WvWReturnLobbyResponsePacket with WV_W_RETURN_LOBBY_REQ.
/// </summary>
[Packet(PacketType.WV_W_RETURN_LOBBY_REQ2, typeof(WvWReturnLobbyResponsePacket))]
public class WvWReturnLobbyRequestPacket : RequestPacket
{
	public WvWReturnLobbyRequestPacket()
	{
	}
}
