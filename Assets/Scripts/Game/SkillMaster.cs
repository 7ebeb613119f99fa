/// <summary>Kinds of the skill master's rows.</summary>
public static class SkillMaster
{
	/// <summary>Skill types (GuildSkillElement.skill_type).</summary>
	public enum SKILL_TYPE
	{
		ACTIVE = (int)GuildSkillElement.SkillType.SKILL_TYPE_ACTIVE,
		PASSIVE = (int)GuildSkillElement.SkillType.SKILL_TYPE_PASSIVE,
	}
}
