/// <summary>
/// A push-notification mode request and its empty response. The short constructor sets arg0 alone
/// and leaves pushNotificationMode at its enum default, the zero value.
/// </summary>
[Packet(PacketType.PUSH_NOTIFICATION_MODE_REQ, typeof(PushNotificationModeResponsePacket))]
public class PushNotificationModeRequestPacket : RequestPacket
{
	public PushNotificationMode pushNotificationMode;
	public short arg0;

	public PushNotificationModeRequestPacket(short arg0)
	{
		this.arg0 = arg0;
	}

	public PushNotificationModeRequestPacket()
	{
	}
}

[Packet(PacketType.PUSH_NOTIFICATION_MODE_RES)]
public class PushNotificationModeResponsePacket : ResponsePacket
{
}
