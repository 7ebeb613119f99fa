/// <summary>
/// A field-less request answered by a response carrying one string, Address; the request's
/// constructor takes no arguments.
/// </summary>
[Packet(PacketType.REGISTERED_ADDRESS_VIRTUAL_CURRENCY_REQ, typeof(RegisteredAddressVirtualCurrencyResponsePacket))]
public class RegisteredAddressVirtualCurrencyRequestPacket : RequestPacket
{
	public RegisteredAddressVirtualCurrencyRequestPacket()
	{
	}
}

[Packet(PacketType.REGISTERED_ADDRESS_VIRTUAL_CURRENCY_RES)]
public class RegisteredAddressVirtualCurrencyResponsePacket : ResponsePacket
{
	public string Address;
}
