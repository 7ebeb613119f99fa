/// <summary>
/// Skill boost update request for a game and room; the reply holds a result number and each
/// player's boost.
/// </summary>
[Packet(PacketType.MESSAGE_UPDATE_SKILL_BOOST_REQ, typeof(MessageUpdateSkillBoostResponsePacket))]
public class MessageUpdateSkillBoostRequestPacket : RequestPacket
{
	public int gameID;
	public int roomID;

	/// <summary>
	/// This is the only constructor, so gameID and roomID are set by assigning the fields.
	/// </summary>
	public MessageUpdateSkillBoostRequestPacket()
	{
	}
}

[Packet(PacketType.MESSAGE_UPDATE_SKILL_BOOST_RES)]
public class MessageUpdateSkillBoostResponsePacket : ResponsePacket
{
	public int m_Result;
	/// <summary>The skill boost of each player, by player number (FieldPlayer.skillBoostInfoPacket).</summary>
	public SkillBoostInfoResponsePacket[] skillboostInfoPacket;
}
