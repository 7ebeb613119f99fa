/// <summary>
/// Modifies one mail, picked by group and id, with two nullable flags; each flag can be true, false
/// or null. The reply holds one API result.
/// </summary>
[Packet(PacketType.MAIL_MODIFY_REQ, typeof(MailModifyResponse))]
public class MailModifyRequest : RequestPacket
{
	public MailGroup group;
	public long mailId;
	public bool? flag1;
	public bool? flag2;

	public MailModifyRequest()
	{
	}

	public MailModifyRequest(MailGroup group, long mailId, bool? flag1, bool? flag2)
	{
		this.group = group;
		this.mailId = mailId;
		this.flag1 = flag1;
		this.flag2 = flag2;
	}
}

[Packet(PacketType.MAIL_MODIFY_RES)]
public class MailModifyResponse : ResponsePacket
{
	public ServerApiResult result;
}
