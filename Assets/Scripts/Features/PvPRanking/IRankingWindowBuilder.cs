/*
 * Builder of the ranking window: creation, pull-downs, back button commands, the ranking, job,
 * period and search settings, the list source, a list update and the window.
 */
namespace PvPRanking
{
	public interface IRankingWindowBuilder
	{
		void CreateWindow();
		void DisableRankingTypePullDownButton();
		RankingWindow GetWindow();
		void InitPullDown();
		void SetBackButtonCommand();
		void SetBackButtonCommandLeagueOnly();
		void SetJobType();
		void SetPeriodType();
		void SetRankingListAcquisition();
		void SetRankingType();
		void SetSearchType();
		void UpdateRankingList();
	}
}
