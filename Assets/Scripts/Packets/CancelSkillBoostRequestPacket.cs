/// <summary>
/// Sends a request with no fields under CANCEL_SKILL_BOOST_REQ. The reply carries a
/// ServerApiResult, read through Result.
/// </summary>
[Packet(PacketType.CANCEL_SKILL_BOOST_REQ, typeof(CancelSkillBoostResponsePacket))]
public class CancelSkillBoostRequestPacket : RequestPacket
{
	public CancelSkillBoostRequestPacket()
	{
	}
}

[Packet(PacketType.CANCEL_SKILL_BOOST_RES)]
public class CancelSkillBoostResponsePacket : ResponsePacket
{
	public ServerApiResult result;

	public ServerApiResult Result { get { return result; } }
}
