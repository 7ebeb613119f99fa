/// <summary>
/// Sends one skill boost id under BOOST_ALL_SKILL_REQ. The reply carries a ServerApiResult, read
/// through Result.
/// </summary>
[Packet(PacketType.BOOST_ALL_SKILL_REQ, typeof(BoostAllSkillResponsePacket))]
public class BoostAllSkillRequestPacket : RequestPacket
{
	/// <summary>
	/// A byte, so the id range is 0 to 255.
	/// </summary>
	public byte skillBoostID;

	public BoostAllSkillRequestPacket()
	{
	}

	public BoostAllSkillRequestPacket(byte skillBoostID)
	{
		this.skillBoostID = skillBoostID;
	}
}

[Packet(PacketType.BOOST_ALL_SKILL_RES)]
public class BoostAllSkillResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
