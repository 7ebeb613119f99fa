/// <summary>
/// Request with one int value, which SkillBoostPacket.SkillBoostItemUse fills with boost_item_id.
/// The reply returns a ServerApiResult and JobExp.
/// </summary>
[Packet(PacketType.SKILL_BOOST_USE_REQ, typeof(SkillBoostUseResponsePacket))]
public class SkillBoostUseRequestPacket : RequestPacket
{
	public int value;

	public SkillBoostUseRequestPacket()
	{
	}

	public SkillBoostUseRequestPacket(int value)
	{
		this.value = value;
	}
}

[Packet(PacketType.SKILL_BOOST_USE_RES)]
public class SkillBoostUseResponsePacket : ResponsePacket
{
	public ServerApiResult result;
	public int JobExp;

	public ServerApiResult Result { get { return result; } }
}
