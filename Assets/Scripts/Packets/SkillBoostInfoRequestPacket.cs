using System.Collections.Generic;

[Packet(PacketType.SKILL_BOOST_INFO_REQ, typeof(SkillBoostInfoResponsePacket))]
public class SkillBoostInfoRequestPacket : RequestPacket
{
	public SkillBoostInfoRequestPacket()
	{
	}
}

[Packet(PacketType.SKILL_BOOST_INFO_RES)]
public class SkillBoostInfoResponsePacket : ResponsePacket
{
	public int m_skillboostID;
	public int m_start;
	public DEBUFFInfo[] m_buffDfee;
	public SKILLBOOST_STATE SkillBoostState;
	public float RemainingEnableTime;
	public float RemainingCoolTime;
	public List<int> SkillNoList = new List<int>();
	public float EnableTime;
	public float CoolTime;

	public SkillBoostInfoResponsePacket()
	{
	}
}
