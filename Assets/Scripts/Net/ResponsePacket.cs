/// <summary>
/// Base of every packet the server sends. The body is the public instance fields of the derived
/// class (PacketCodec); the members here are properties, so they stay off the wire.
/// </summary>
public abstract class ResponsePacket
{
	/// <summary>
	/// The wire type this packet arrived with.
	/// </summary>
	public PacketType packetType { get; set; }

	/// <summary>
	/// Set when the packet has been handed to the request that waited for it.
	/// </summary>
	public ResponseAnalysisType responseAnalysisType { get; set; }

	/// <summary>
	/// The number of what this reply answers, by which a trap matches it to its request (the item
	/// detail replies: the item's unique number); 0 for replies that answer no particular number.
	/// </summary>
	public virtual long ssl_command_no { get { return 0; } }

	/// <summary>The packet types of the web API's answers (APIManager).</summary>
	public static class ResponsePacketType
	{
		public const PacketType SERIALCODE_RESPONSE = PacketType.SERIALCODE_RES;
	}
}
