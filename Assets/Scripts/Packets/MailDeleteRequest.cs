/// <summary>
/// Deletes one mail, picked by group and id; the reply returns only an API result.
/// </summary>
[Packet(PacketType.MAIL_DELETE_REQ, typeof(MailDeleteResponse))]
public class MailDeleteRequest : RequestPacket
{
	public MailGroup group;
	public long mailId;

	public MailDeleteRequest()
	{
	}

	public MailDeleteRequest(MailGroup group, long mailId)
	{
		this.group = group;
		this.mailId = mailId;
	}
}

[Packet(PacketType.MAIL_DELETE_RES)]
public class MailDeleteResponse : ResponsePacket
{
	public ServerApiResult result;
}
