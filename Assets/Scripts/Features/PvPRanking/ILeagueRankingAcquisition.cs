/*
 * A league ranking list source that adds a settable job, week and search scope.
 */
namespace PvPRanking
{
	public interface ILeagueRankingAcquisition : IRankingListAcquisition
	{
		int job_id { get; set; }
		PeriodType period_type { get; set; }
		SearchType search_type { get; set; }
	}
}
