using System.Collections.Generic;

[Packet(PacketType.FRIEND_MAIL_REQ, typeof(FriendMailResponsePacket))]
public class FriendMailRequestPacket : RequestPacket
{
	public short pos;
	public short len;

	public FriendMailRequestPacket()
	{
	}

	public FriendMailRequestPacket(short pos, short len)
	{
		this.pos = pos;
		this.len = len;
	}

	/// <summary>
	/// Loads len mails starting at pos.
	/// </summary>
	public static FriendMailRequestPacket MailLoad(short pos, short len)
	{
		return new FriendMailRequestPacket(pos, len);
	}
}

[Packet(PacketType.FRIEND_MAIL_RES)]
public class FriendMailResponsePacket : ResponsePacket
{
	/// <summary>The mails as the server API tasks read them.</summary>
	public MailInfo[] infoS { get { return MailInfos != null ? MailInfos.ToArray() : new MailInfo[0]; } }

	/// <summary>True when the mailbox holds more mails (mails) than this reply carries.</summary>
	public bool isRestExist { get { return mails > (MailInfos != null ? MailInfos.Count : 0); } }

	public List<MailInfo> MailInfos;
	public int mails;
}
