/// <summary>Sends the message being written in the chat input.</summary>
public interface IChatMessageSender
{
	void ChatMessageSend();
}
