/// <summary>
/// Sends a ReplyCode, next floor or exit, and names no reply type; the parameterless constructor
/// leaves replyCode at NEXT_FLOOR, the enum's zero value.
/// </summary>
[Packet(PacketType.MY_TOWER_REPLY_REQ)]
public class MyTowerReplyRequestPacket : RequestPacket
{
	public enum ReplyCode
	{
		NEXT_FLOOR,
		EXIT,
	}

	public MyTowerReplyRequestPacket.ReplyCode replyCode;

	public MyTowerReplyRequestPacket()
	{
	}

	public MyTowerReplyRequestPacket(MyTowerReplyRequestPacket.ReplyCode replyCode)
	{
		this.replyCode = replyCode;
	}
}
