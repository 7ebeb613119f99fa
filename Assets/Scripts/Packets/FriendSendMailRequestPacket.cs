/*
 * Pages through sent mail: pos and len pick the window, and MailLoad is a factory for the same two
 * values. The reply gives a MailInfo list and a total count.
 */
using System.Collections.Generic;

[Packet(PacketType.FRIEND_SEND_MAIL_REQ, typeof(FriendSendMailResponsePacket))]
public class FriendSendMailRequestPacket : RequestPacket
{
	public short pos;
	public short len;

	public FriendSendMailRequestPacket()
	{
	}

	public FriendSendMailRequestPacket(short pos, short len)
	{
		this.pos = pos;
		this.len = len;
	}

	/// <summary>
	/// Loads len mails starting at pos.
	/// </summary>
	public static FriendSendMailRequestPacket MailLoad(short pos, short len)
	{
		return new FriendSendMailRequestPacket(pos, len);
	}
}

[Packet(PacketType.FRIEND_SEND_MAIL_RES)]
public class FriendSendMailResponsePacket : ResponsePacket
{
	public List<MailInfo> MailInfos;
	public int mails;
}
