/// <summary>Numbers the server protocol uses for kinds of things.</summary>
public static class ProtocolEnum
{
	/// <summary>Effect kinds of guild skills (GuildSkillElement.effect_kind).</summary>
	public enum GuildSkillKind
	{
		EXTEND_MEMBER_NO = (int)GuildSkillElement.SkillKind.SKILL_KIND_ADD_MEMBER,
	}
}
