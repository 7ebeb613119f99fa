/*
 * Requests a run of guild mail by start position and length. The reply returns the mails as a
 * List<MailInfo>, for which System.Collections.Generic is imported, plus a mails count.
 */
using System.Collections.Generic;

[Packet(PacketType.GUILD_SEND_MAIL_REQ, typeof(GuildSendMailResponsePacket))]
public class GuildSendMailRequestPacket : RequestPacket
{
	public short pos;
	public short len;

	public GuildSendMailRequestPacket()
	{
	}

	public GuildSendMailRequestPacket(short pos, short len)
	{
		this.pos = pos;
		this.len = len;
	}

	/// <summary>
	/// Loads len mails starting at pos.
	/// </summary>
	public static GuildSendMailRequestPacket MailLoad(short pos, short len)
	{
		return new GuildSendMailRequestPacket(pos, len);
	}
}

[Packet(PacketType.GUILD_SEND_MAIL_RES)]
public class GuildSendMailResponsePacket : ResponsePacket
{
	public List<MailInfo> MailInfos;
	public int mails;
}
