/// <summary>
/// Sends a command string with an args string and receives a ServerApiResult that either getter
/// returns.
/// </summary>
[Packet(PacketType.TUTORIAL_SPECIAL_REQ, typeof(TutorialSpecialResponsePacket))]
public class TutorialSpecialRequestPacket : RequestPacket
{
	/// <summary>
	/// Declared new, so it hides any inherited member named command: the constructor sets this
	/// field, while code that holds the packet as a RequestPacket reads the base member.
	/// </summary>
	public new string command;
	public string args;

	public TutorialSpecialRequestPacket()
	{
	}

	public TutorialSpecialRequestPacket(string command, string args)
	{
		this.command = command;
		this.args = args;
	}
}

[Packet(PacketType.TUTORIAL_SPECIAL_RES)]
public class TutorialSpecialResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	/// <summary>
	/// getServerApiResult and GetResult both return the same result field.
	/// </summary>
	public ServerApiResult getServerApiResult()
	{
		return result;
	}

	public ServerApiResult GetResult()
	{
		return result;
	}
}
