public partial class SealedSkillManager
{
	/// <summary>Starts a newly loaded character with no skill sealed.</summary>
	public void Setup()
	{
		ResetSealedSkill();
	}

	/// <summary>The shortcut entry of skill item skill_item_no (null when it is not a number or not a skill item).</summary>
	public ShortCutManager.SkillData GetData(string skill_item_no)
	{
		int no;
		SkillItemElement item = int.TryParse(skill_item_no, out no) ? GlobalResources.GLOBAL_RESOURCES.skillItemData.find(no) : null;
		return item != null ? new ShortCutManager.SkillData(no) : null;
	}
}
