/// <summary>
/// Create returns a fresh request whose server_type keeps its default of 0. The reply carries a
/// single message string.
/// </summary>
[Packet(PacketType.COME_BACK_CHECK_REQ, typeof(ComeBackCheckResponsePacket))]
public class ComeBackCheckRequestPacket : RequestPacket
{
	public int server_type;

	public ComeBackCheckRequestPacket()
	{
	}

	public static ComeBackCheckRequestPacket Create()
	{
		return new ComeBackCheckRequestPacket();
	}
}

[Packet(PacketType.COME_BACK_CHECK_RES)]
public class ComeBackCheckResponsePacket : ResponsePacket
{
	public string message;
}
