/// <summary>Prefabs of the skill boost windows.</summary>
public static class UIConstants
{
	/// <summary>Dialog that confirms using a skill boost.</summary>
	public const string CONFIRM_DIALOG_SKILLBOOST_PATH = "SkillBoost/SkillBoostConfirmUseMenu";
}
