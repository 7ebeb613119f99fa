/// <summary>
/// Sends a command name and one argument string, and is answered by a CommandPacket.
/// </summary>
[Packet(PacketType.COMMAND_REQ, typeof(CommandPacket))]
public class CommandRequestPacket : RequestPacket
{
	public new string command;
	public string args_str;

	public CommandRequestPacket()
	{
	}

	public CommandRequestPacket(string command, string args_str)
	{
		this.command = command;
		this.args_str = args_str;
	}
}
