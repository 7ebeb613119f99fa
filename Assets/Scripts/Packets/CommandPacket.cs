/// <summary>
/// Reply to both command requests: the command name plus all its arguments in one string.
/// </summary>
[Packet(PacketType.PACKET_TYPE_COMMAND)]
public class CommandPacket : ResponsePacket
{
	public string command;
	public string all_args;
}
