namespace ReincarnationBonusSkillChange
{
	/// <summary>Builder steps of the skill select window.</summary>
	public interface ISkillSelectWindowBuilder
	{
		void CreateWindow();
		void SetTitleText();
		void SetSkills();
		void SetBackButtonCommand();
		void SetChangeButtonCommand();
		SkillSelectWindow GetWindow();
	}

	/// <summary>Builder steps of the skill type select window.</summary>
	public interface ISkillTypeSelectWindowBuilder
	{
		void CreateWindow();
		void SetSkillTypeChangeManager();
		void SetSkills();
		void SetBackButtonCommand();
		void SetUseItemName();
		void SetSkillTypeChangeFinished();
		SkillTypeSelectWindow GetWindow();
	}
}
