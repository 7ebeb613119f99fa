/// <summary>
/// The web API side of the packet layer: a request as nn.hac.ServerAPI sends it.
/// </summary>
public static class WsWebAPI
{
	/// <summary>
	/// A game request handed to the web API; the explicit conversion wraps a packet.
	/// </summary>
	public class RequestPacket
	{
		public readonly global::RequestPacket packet;

		public RequestPacket(global::RequestPacket packet)
		{
			this.packet = packet;
		}

		public static explicit operator RequestPacket(global::RequestPacket packet)
		{
			return new RequestPacket(packet);
		}
	}
}
