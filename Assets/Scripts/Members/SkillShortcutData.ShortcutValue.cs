public partial class SkillShortcutData
{
	/// <summary>The charge level the shortcut applies its skill with: the skill's top level.</summary>
	public int ShortcutValue
	{
		get { return skill != null ? skill.maxChargeLv : 0; }
	}
}
