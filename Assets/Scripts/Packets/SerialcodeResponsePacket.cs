/// <summary>
/// Reply carrying a single string, code, and no result value.
/// </summary>
[Packet(PacketType.SERIALCODE_RES)]
public class SerialcodeResponsePacket : ResponsePacket
{
	public string code;
}
