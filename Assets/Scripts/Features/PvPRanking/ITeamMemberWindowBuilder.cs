/*
 * Builder of the team member window: creation, back button, team info and the window.
 */
namespace PvPRanking
{
	public interface ITeamMemberWindowBuilder
	{
		void CreateWindow();
		TeamMemberWindow GetWindow();
		void SetBackButtonCommand();
		void SetTeamInfo();
	}
}
