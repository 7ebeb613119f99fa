/*
 * Learned skill load request with the flags request_all and request_gage. The reply lists skill
 * item numbers as shorts, per-item info, slot skill item numbers and reincarnation bonus skill
 * item numbers.
 */
using System;

[Packet(PacketType.LERNING_SKILL_LOAD_REQ, typeof(LerningSkillLoadResponsePacket))]
public class LerningSkillLoadRequestPacket : RequestPacket
{
	public bool request_all;
	public bool request_gage;

	public LerningSkillLoadRequestPacket()
	{
	}

	public LerningSkillLoadRequestPacket(bool request_all, bool request_gage)
	{
		this.request_all = request_all;
		this.request_gage = request_gage;
	}
}

[Packet(PacketType.LERNING_SKILL_LOAD_RES)]
public class LerningSkillLoadResponsePacket : ResponsePacket
{
	public struct LerningSkillInfo
	{
		public int skillitem_no;
		/// <summary>
		/// Nullable, so it has three states: true, false or null.
		/// </summary>
		public bool? enable;
		/// <summary>
		/// The charged time is held as a TimeSpan, not as a count of seconds.
		/// </summary>
		public TimeSpan charged_time;
	}

	public short[] lerning_skill_skillitem;
	public int player_no;
	public LerningSkillLoadResponsePacket.LerningSkillInfo[] lerning_skill_skillitem_info;
	public int[] slot_skillitem_noS;
	public int[] reincarnation_bonus_skillitem_noS;
}
