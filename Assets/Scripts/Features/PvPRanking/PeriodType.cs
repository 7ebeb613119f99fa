namespace PvPRanking
{
	/// <summary>
	/// Which week a ranking list covers.
	/// </summary>
	public enum PeriodType
	{
		ThisWeek,
		LastWeek,
	}
}
