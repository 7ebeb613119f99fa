/// <summary>
/// Sends an address string for virtual currency; the reply exposes its ServerApiResult both as the
/// public field and through the read-only Result property.
/// </summary>
[Packet(PacketType.ADDRESS_VIRTUAL_CURRENCY_REQ, typeof(AddressVirtualCurrencyResponsePacket))]
public class AddressVirtualCurrencyRequestPacket : RequestPacket
{
	public string address;

	public AddressVirtualCurrencyRequestPacket()
	{
	}

	public AddressVirtualCurrencyRequestPacket(string address)
	{
		this.address = address;
	}
}

[Packet(PacketType.ADDRESS_VIRTUAL_CURRENCY_RES)]
public class AddressVirtualCurrencyResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
