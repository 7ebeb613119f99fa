/// <summary>What a shortcut button triggers.</summary>
public enum ShortcutKind
{
	Non = 0,
	Skill = 1,
	Item = 2,
	Emotion = 3,
	Attack = 4,
	Jump = 5,
	Step = 6,
	SkillBoost = 7,
	Equipment = 8,
}
