/*
 * Debug request and reply kept in the ServerDebug namespace. The parameterless request is answered
 * by a reply holding only the ServerVersion string.
 */
namespace ServerDebug
{
	[Packet(PacketType.SERVER_DEBUG_REQ, typeof(ServerDebug.ServerDebugResponsePacket))]
	public class ServerDebugRequestPacket : RequestPacket
	{
		public ServerDebugRequestPacket()
		{
		}
	}

	[Packet(PacketType.SERVER_DEBUG_RES)]
	public class ServerDebugResponsePacket : ResponsePacket
	{
		public string ServerVersion;
	}
}
