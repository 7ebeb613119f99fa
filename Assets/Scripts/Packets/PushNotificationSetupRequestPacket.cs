/// <summary>
/// A push setup request with token, model, os and mode fields, plus an empty response. Its
/// two-argument constructor sets only arg0 and arg1, so the strings stay null and
/// pushNotificationMode keeps its zero value.
/// </summary>
[Packet(PacketType.PUSH_NOTIFICATION_SETUP_REQ, typeof(PushNotificationSetupResponsePacket))]
public class PushNotificationSetupRequestPacket : RequestPacket
{
	public string token;
	public string model;
	public string os;
	public PushNotificationMode pushNotificationMode;
	public string arg0;
	public short arg1;

	public PushNotificationSetupRequestPacket(string arg0, short arg1)
	{
		this.arg0 = arg0;
		this.arg1 = arg1;
	}

	public PushNotificationSetupRequestPacket()
	{
	}
}

[Packet(PacketType.PUSH_NOTIFICATION_SETUP_RES)]
public class PushNotificationSetupResponsePacket : ResponsePacket
{
}
