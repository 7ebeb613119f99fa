/// <summary>
/// Sends nothing and receives a ServerApiResult in result.
/// </summary>
[Packet(PacketType.TOS_AGREE_REQ, typeof(TosAgreeResponsePacket))]
public class TosAgreeRequestPacket : RequestPacket
{
	public TosAgreeRequestPacket()
	{
	}
}

[Packet(PacketType.TOS_AGREE_RES)]
public class TosAgreeResponsePacket : ResponsePacket
{
	public ServerApiResult result;
}
