/*
 * Builder of the force status window: creation, force points, commands for the close, occupation,
 * rank info, recent log and simple command buttons, and the window.
 */
namespace WvWMenu
{
	public interface IForceStatusWindowBuilder
	{
		void CreateWindow();
		ForceStatusWindow GetWindow();
		void SetCloseButtonCommand();
		void SetForcePoint();
		void SetOccupationButtonCommand();
		void SetRankInfoButtonCommand();
		void SetRecentLogButtonCommand();
		void SetSimpleCommandButtonCommand();
	}
}
