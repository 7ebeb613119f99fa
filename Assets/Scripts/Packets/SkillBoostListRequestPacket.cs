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
	public SkillBoostInfo[] skill_boost_list;
}
