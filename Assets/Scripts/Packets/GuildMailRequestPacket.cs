/*
 * Loads a page of guild mails: the request gives a start pos and a length len, and the reply
 * returns MailInfos along with an int, mails.
 */
using System.Collections.Generic;

[Packet(PacketType.GUILD_MAIL_REQ, typeof(GuildMailResponsePacket))]
public class GuildMailRequestPacket : RequestPacket
{
	/// <summary>
	/// Because they are shorts, pos and len are each limited to the range -32768 to 32767.
	/// </summary>
	public short pos;
	public short len;

	public GuildMailRequestPacket()
	{
	}

	public GuildMailRequestPacket(short pos, short len)
	{
		this.pos = pos;
		this.len = len;
	}

	/// <summary>
	/// Loads len mails starting at pos.
	/// </summary>
	public static GuildMailRequestPacket MailLoad(short pos, short len)
	{
		return new GuildMailRequestPacket(pos, len);
	}
}

[Packet(PacketType.GUILD_MAIL_RES)]
public class GuildMailResponsePacket : ResponsePacket
{
	public List<MailInfo> MailInfos;
	public int mails;
}
