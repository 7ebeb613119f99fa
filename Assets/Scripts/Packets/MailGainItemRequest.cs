/// <summary>
/// Gains the items of one mail, picked by group and id, with an int value and a flag; the reply
/// holds one API result.
/// </summary>
[Packet(PacketType.MAIL_GAIN_ITEM_REQ, typeof(MailGainItemResponse))]
public class MailGainItemRequest : RequestPacket
{
	public MailGroup group;
	public long mailId;
	public int value;
	public bool flag;

	public MailGainItemRequest()
	{
	}

	public MailGainItemRequest(MailGroup group, long mailId, int value, bool flag)
	{
		this.group = group;
		this.mailId = mailId;
		this.value = value;
		this.flag = flag;
	}
}

[Packet(PacketType.MAIL_GAIN_ITEM_RES)]
public class MailGainItemResponse : ResponsePacket
{
	public ServerApiResult result;
}
