[Packet(PacketType.SKILL_BOOST_LIST_REQ, typeof(SkillBoostListResponsePacket))]
public class SkillBoostListRequestPacket : RequestPacket
{
	public SkillBoostListRequestPacket()
	{
	}
}

[Packet(PacketType.SKILL_BOOST_LIST_RES)]
public class SkillBoostListResponsePacket : ResponsePacket
{
	/// <summary>The boost items as the server API tasks read them.</summary>
	public SkillBoostInfo[] SkillBoostArray { get { return skill_boost_list; } }

	public SkillBoostInfo[] skill_boost_list;
}
