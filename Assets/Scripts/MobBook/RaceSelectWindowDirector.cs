/*
 * Assembles a race selection window from a builder, creating the window before filling races and
 * assigning bar and back commands.
 */
namespace MobBook
{
	public class RaceSelectWindowDirector
	{
		public RaceSelectWindow Create(IRaceSelectWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetRaces();
			builder.SetRaceBarCommand();
			builder.SetBackButtonCommand();

			return builder.GetWindow();
		}
	}
}
