/// <summary>
/// A guild push-message request and its empty response. The three-argument constructor fills only
/// arg0, arg1 and arg2, so message, guild_id and title keep null, 0 and null unless they are
/// assigned afterwards.
/// </summary>
[Packet(PacketType.PUSH_NOTIFICATION_GUILD_MESSAGE_REQ, typeof(PushNotificationGuildMessageResponsePacket))]
public class PushNotificationGuildMessageRequestPacket : RequestPacket
{
	public string message;
	public int guild_id;
	public string title;
	public string arg0;
	public int arg1;
	public string arg2;

	public PushNotificationGuildMessageRequestPacket(string arg0, int arg1, string arg2)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
		this.arg2 = arg2;
	}

	public PushNotificationGuildMessageRequestPacket()
	{
	}
}

[Packet(PacketType.PUSH_NOTIFICATION_GUILD_MESSAGE_RES)]
public class PushNotificationGuildMessageResponsePacket : ResponsePacket
{
}
