/// <summary>
/// Achievement definitions shared by the achievement lists.
/// </summary>
public static class AchievementDefine
{
	/// <summary>
	/// What an achievement counts (AchievementElement.kind).
	/// </summary>
	public enum AchievementType
	{
		None = 0,
		/// <summary>Reached by doing something a number of times.</summary>
		TrialNumberOfTimes = 1,
	}
}
