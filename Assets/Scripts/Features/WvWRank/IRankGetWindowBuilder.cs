/*
 * Builder of the rank get window: creation, close button, help, crystal, own rank info, register
 * manager, ranks and the window.
 */
namespace WvWRank
{
	public interface IRankGetWindowBuilder
	{
		void CreateWindow();
		RankGetWindow GetWindow();
		void SetCloseButtonCommand();
		void SetCrystal();
		void SetHelpBookElement();
		void SetMyRankInfo();
		void SetRankRegisterManager();
		void SetRanks();
	}
}
