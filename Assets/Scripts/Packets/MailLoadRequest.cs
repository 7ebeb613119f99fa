/// <summary>
/// Loads the mails of one group; the reply holds the mail infos, the group and an unread count.
/// </summary>
[Packet(PacketType.MAIL_LOAD_REQ, typeof(MailLoadResponse))]
public class MailLoadRequest : RequestPacket
{
	public MailGroup group;

	public MailLoadRequest()
	{
	}

	public MailLoadRequest(MailGroup group)
	{
		this.group = group;
	}
}

[Packet(PacketType.MAIL_LOAD_RES)]
public class MailLoadResponse : ResponsePacket
{
	public MailInfo[] infoS;
	public MailGroup group;
	public int unread_mail_count;

	/// <summary>
	/// Gives an empty array when infoS is null, so callers can loop over the result without a null
	/// check.
	/// </summary>
	public MailInfo[] LoadInfos()
	{
		return infoS ?? new MailInfo[0];
	}
}
