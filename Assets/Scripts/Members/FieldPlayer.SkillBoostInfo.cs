public partial class FieldPlayer
{
	/// <summary>The skill boost of each player as the last update answered it, by player number.</summary>
	public SkillBoostInfoResponsePacket[] skillBoostInfoPacket;
}
