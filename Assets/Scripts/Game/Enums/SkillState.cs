/// <summary>Phase of a skill use.</summary>
public enum SkillState
{
	AutoApproach = 0,
	Casting = 1,
	Appears = 2,
	DelayAfterCast = 3,
	SkillReady = 4,
	SkillForbid = 5,
	Skill = 6,
	AdjustMove = 7,
}
