[Packet(PacketType.DELETE_SEND_GUILD_MAIL_REQ, typeof(DeleteSendGuildMailResponsePacket))]
public class DeleteSendGuildMailRequestPacket : RequestPacket
{
	public int[] mailIds;

	public DeleteSendGuildMailRequestPacket()
	{
	}

	public DeleteSendGuildMailRequestPacket(int[] mailIds)
	{
		this.mailIds = mailIds;
	}
}

[Packet(PacketType.DELETE_SEND_GUILD_MAIL_RES)]
public class DeleteSendGuildMailResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
