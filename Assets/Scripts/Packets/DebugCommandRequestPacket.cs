/// <summary>
/// Sends a debug command with an argument string and, through the three-argument constructor, an
/// object array. The two-argument constructor leaves objects null. As in CommandRequestPacket, new
/// hides an inherited member named command.
/// </summary>
[Packet(PacketType.DEBUG_COMMAND_REQ, typeof(CommandPacket))]
public class DebugCommandRequestPacket : RequestPacket
{
	public new string command;
	public string args_str;
	public object[] objects;

	public DebugCommandRequestPacket()
	{
	}

	public DebugCommandRequestPacket(string command, string args_str, object[] objects)
	{
		this.command = command;
		this.args_str = args_str;
		this.objects = objects;
	}

	public DebugCommandRequestPacket(string command, string args_str)
	{
		this.command = command;
		this.args_str = args_str;
	}
}
