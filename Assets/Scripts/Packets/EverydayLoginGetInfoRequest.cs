/// <summary>
/// Empty request whose reply gives three counts, login_count, gain_count and max_login_count, each
/// 0 until filled.
/// </summary>
[Packet(PacketType.EVERYDAY_LOGIN_GET_INFO_REQ, typeof(EverydayLoginGetInfoResponsePacket))]
public class EverydayLoginGetInfoRequest : RequestPacket
{
	public EverydayLoginGetInfoRequest()
	{
	}
}

[Packet(PacketType.EVERYDAY_LOGIN_GET_INFO_RES)]
public class EverydayLoginGetInfoResponsePacket : ResponsePacket
{
	public int login_count;
	public int gain_count;
	public int max_login_count;
}
