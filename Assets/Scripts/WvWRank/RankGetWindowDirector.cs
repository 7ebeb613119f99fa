/*
 * Runs a builder's steps in a fixed order, creating the window before any setter needs it, and
 * returns the finished window.
 */
namespace WvWRank
{
	public class RankGetWindowDirector
	{
		public RankGetWindow Create(IRankGetWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetRankRegisterManager();
			builder.SetRanks();
			builder.SetMyRankInfo();
			builder.SetCrystal();
			builder.SetCloseButtonCommand();
			builder.SetHelpBookElement();
			return builder.GetWindow();
		}
	}
}
