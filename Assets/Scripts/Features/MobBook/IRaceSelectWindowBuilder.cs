/*
 * Declares CreateWindow, GetWindow and setters for a RaceSelectWindow's races and commands.
 */
namespace MobBook
{
	public interface IRaceSelectWindowBuilder
	{
		void CreateWindow();
		RaceSelectWindow GetWindow();
		void SetBackButtonCommand();
		void SetRaceBarCommand();
		void SetRaces();
	}
}
