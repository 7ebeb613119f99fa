public partial class SkillItemBar
{
	/// <summary>Resources path of the bar prefab the skill menu lists skills with.</summary>
	public const string PREFAB_NAME = "Prefab/UI/Skill/SkillItemBar";
}
