/// <summary>Sends the message being written in the chat input.</summary>
public interface IChatMessageSender
{
	void ChatMessageSend();

	/// <summary>Sends a message on the current chat channel.</summary>
	void ChatMessageSend(string in_message);

	/// <summary>Sends a message to one character (a whisper).</summary>
	void ChatMessageSend(int targetCharacterNo, string in_message);
}
