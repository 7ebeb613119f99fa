/*
 * Assembles the skill type selection window. CreateWindow comes first because every step uses the
 * window, and the manager is set before SetSkillTypeChangeFinished because that step subscribes to
 * the manager's event.
 */
#region using

using ReincarnationBonusSkillChange;

#endregion

/// <summary>
/// スキル種類選択ウィンドウの生成役
/// </summary>
public class SkillTypeSelectWindowDirector
{
	public ReincarnationBonusSkillChange.SkillTypeSelectWindow Create(ISkillTypeSelectWindowBuilder builder)
	{
		builder.CreateWindow();
		builder.SetSkillTypeChangeManager();
		builder.SetSkills();
		builder.SetBackButtonCommand();
		builder.SetUseItemName();
		builder.SetSkillTypeChangeFinished();

		return builder.GetWindow();
	}
}
