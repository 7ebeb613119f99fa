namespace PvPRanking
{
	/// <summary>
	/// The ranking a ranking window shows.
	/// </summary>
	public enum RankingType
	{
		PvP,
		GvG,
		League,
	}
}
