/// <summary>
/// Sends a chat message with an id string, text and an int type. The incoming ChatResponsePacket
/// carries the sender's number and name, the text, a type, a GM flag and a target character number.
/// </summary>
[Packet(PacketType.CHAT_REQ, typeof(ChatResponsePacket))]
public class ChatRequestPacket : RequestPacket
{
	public string id;
	public string msg;
	public int type;
	/// <summary>
	/// Receiver of a personal chat; 0 for the global chat.
	/// </summary>
	public int targetCharacterNo;

	public ChatRequestPacket()
	{
	}

	/// <summary>
	/// targetCharacterNo stays 0 here, which the field's comment reads as the global chat.
	/// </summary>
	public ChatRequestPacket(string id, string msg, int type)
	{
		this.id = id;
		this.msg = msg;
		this.type = type;
	}
}

[Packet(PacketType.PACKET_TYPE_CHAT)]
public class ChatResponsePacket : ResponsePacket
{
	public int inCharacterNo;
	public string inName;
	public string inMessage;
	public int inChatType;
	public bool inCharacterIsGm;
	public int inTargetCharacterNo;
}
