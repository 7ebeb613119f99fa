/// <summary>
/// Request to post a mail in a mail group, replied to with MailPostResponse. MailPacket.Post fills
/// it with the recipient id as value1, an empty text1, the mail text as text2, the first item id as
/// value2 and its count as value3.
/// </summary>
[Packet(PacketType.MAIL_POST_REQ, typeof(MailPostResponse))]
public class MailPostRequest : RequestPacket
{
	public MailGroup group;
	public int value1;
	public string text1;
	public string text2;
	public long value2;
	public int value3;

	public MailPostRequest()
	{
	}

	public MailPostRequest(MailGroup group, int value1, string text1, string text2, long value2, int value3)
	{
		this.group = group;
		this.value1 = value1;
		this.text1 = text1;
		this.text2 = text2;
		this.value2 = value2;
		this.value3 = value3;
	}
}

[Packet(PacketType.MAIL_POST_RES)]
public class MailPostResponse : ResponsePacket
{
	public ServerApiResult result;
}
