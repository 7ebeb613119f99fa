[Packet(PacketType.WV_W_RETURN_LOBBY_REQ, typeof(WvWReturnLobbyResponsePacket))]
public class WvWReturnLobbyRequest : RequestPacket
{
	public WvWReturnLobbyRequest()
	{
	}
}

[Packet(PacketType.WV_W_RETURN_LOBBY_RES)]
public class WvWReturnLobbyResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(WvWReturnLobbyResponsePacket packet)
	{
		return packet.result;
	}
}
