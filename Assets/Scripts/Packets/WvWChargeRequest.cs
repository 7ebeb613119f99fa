/// <summary>
/// Sends one int value and receives a result together with the get_crystal count.
/// </summary>
[Packet(PacketType.WV_W_CHARGE_REQ, typeof(WvWChargeResponsePacket))]
public class WvWChargeRequest : RequestPacket
{
	public int value;

	public WvWChargeRequest()
	{
	}

	public WvWChargeRequest(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.WV_W_CHARGE_RES)]
public class WvWChargeResponsePacket : ResponsePacket
{
	/// <summary>
	/// WvWChargeRequestPacket names this same reply type.
	/// </summary>
	public ServerApiResult result;
	public int get_crystal;
}
