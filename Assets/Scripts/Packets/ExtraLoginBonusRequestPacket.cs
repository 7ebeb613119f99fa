/// <summary>
/// Empty request; Create is a plain factory that does the same as the parameterless constructor.
/// The reply carries a result code and a message string.
/// </summary>
[Packet(PacketType.EXTRA_LOGIN_BONUS_REQ, typeof(ExtraLoginBonusResponsePacket))]
public class ExtraLoginBonusRequestPacket : RequestPacket
{
	public ExtraLoginBonusRequestPacket()
	{
	}

	public static ExtraLoginBonusRequestPacket Create()
	{
		return new ExtraLoginBonusRequestPacket();
	}
}

[Packet(PacketType.EXTRA_LOGIN_BONUS_RES)]
public class ExtraLoginBonusResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public string message;
}
