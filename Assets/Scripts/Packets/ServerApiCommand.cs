using System.Linq;

/// <summary>
/// Builds the text command of a server API call: the command name and its arguments joined with
/// single spaces, as GameCommandApi sends them. The reply (CommandPacket) answers with the words
/// of its result, the result code first.
/// </summary>
public static class ServerApiCommand
{
	public static CommandRequestPacket Create(string command, params object[] args)
	{
		return new CommandRequestPacket(command, string.Join(" ", args.Select(arg => System.Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture))));
	}
}
