/// <summary>
/// Field-transport request with one integer, paired with a response holding only a ServerApiResult
/// that converts to it implicitly.
/// </summary>
[Packet(PacketType.WV_W_TRANSPORT_FIELD_REQ, typeof(WvWTransportFieldResponsePacket))]
public class WvWTransportFieldRequest : RequestPacket
{
	public int value;

	public WvWTransportFieldRequest()
	{
	}

	public WvWTransportFieldRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.WV_W_TRANSPORT_FIELD_RES)]
public class WvWTransportFieldResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// Callers hand the reply on as its result code.
	/// </summary>
	public static implicit operator ServerApiResult(WvWTransportFieldResponsePacket packet)
	{
		// A null response throws NullReferenceException on conversion.
		return packet.result;
	}
}
