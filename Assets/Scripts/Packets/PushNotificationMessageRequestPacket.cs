/// <summary>
/// A push-message request with its empty response. The three-argument constructor sets only arg0,
/// ints and arg2, so message, character_ids and title stay null until they are assigned directly.
/// </summary>
[Packet(PacketType.PUSH_NOTIFICATION_MESSAGE_REQ, typeof(PushNotificationMessageResponsePacket))]
public class PushNotificationMessageRequestPacket : RequestPacket
{
	public string message;
	public int[] character_ids;
	public string title;
	public string arg0;
	public int[] ints;
	public string arg2;

	public PushNotificationMessageRequestPacket(string arg0, int[] ints, string arg2)
	{
		this.arg0 = arg0;
		this.ints = ints;
		this.arg2 = arg2;
	}

	public PushNotificationMessageRequestPacket()
	{
	}
}

[Packet(PacketType.PUSH_NOTIFICATION_MESSAGE_RES)]
public class PushNotificationMessageResponsePacket : ResponsePacket
{
}
