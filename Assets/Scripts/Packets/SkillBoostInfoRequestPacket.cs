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
	/// <summary>When the boost began (Unix seconds).</summary>
	public int m_start;
	public DEBUFFInfo[] m_buffDfee;
	public List<int> SkillNoList = new List<int>();

	// The boost's state and times follow from its setting (glo_SkillBoostTableData) and start, as PlayerController's
	// field load makes the packet of those two alone.
	SkillBoostTableElement Boost { get { return m_skillboostID != 0 ? GlobalResources.GLOBAL_RESOURCES.skillBoostTableData.FindIdx(m_skillboostID) : null; } }
	float Passed { get { return (float)(CommonUtilBase.ServerNowTime - CommonUtilBase.UnixTimeStampToDateTime(m_start)).TotalSeconds; } }
	public SKILLBOOST_STATE SkillBoostState { get { return RemainingEnableTime > 0 ? SKILLBOOST_STATE.BOOST : RemainingCoolTime > 0 ? SKILLBOOST_STATE.COOL : SKILLBOOST_STATE.NONE; } }
	public float RemainingEnableTime { get { return System.Math.Max(0, EnableTime - Passed); } }
	public float RemainingCoolTime { get { return System.Math.Max(0, System.Math.Min(CoolTime, EnableTime + CoolTime - Passed)); } }
	public float EnableTime { get { return Boost != null ? Boost.effectTime : 0; } }
	public float CoolTime { get { return Boost != null ? Boost.coolTime : 0; } }

	public SkillBoostInfoResponsePacket()
	{
	}
}
