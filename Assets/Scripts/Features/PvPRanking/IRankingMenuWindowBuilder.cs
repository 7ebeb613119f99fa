/*
 * Builder of the ranking menu window: creation, close and help setup, a command for each ranking
 * button, and the window.
 */
namespace PvPRanking
{
	public interface IRankingMenuWindowBuilder
	{
		void CreateWindow();
		RankingMenuWindow GetWindow();
		void SetCloseButtonCommand();
		void SetGvGRankingButtonCommand();
		void SetHelpBookElement();
		void SetLeagueRankingButtonCommand();
		void SetPvPRankingButtonCommand();
	}
}
