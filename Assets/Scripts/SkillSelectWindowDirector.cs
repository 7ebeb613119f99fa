/*
 * Runs the builder steps in a fixed order: the window is created first because every later step
 * uses it, and the skill list may still be loading when the window is returned.
 */
#region using

using ReincarnationBonusSkillChange;

#endregion

/// <summary>
/// スキル選択ウィンドウの生成役
/// </summary>
public class SkillSelectWindowDirector
{
	public SkillSelectWindow Create(ISkillSelectWindowBuilder builder)
	{
		builder.CreateWindow();
		builder.SetTitleText();
		builder.SetSkills();
		builder.SetBackButtonCommand();
		builder.SetChangeButtonCommand();

		return builder.GetWindow();
	}
}
