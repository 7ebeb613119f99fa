/*
 * Builder of the occupation window: creation, field infos, rescue command manager, the close,
 * force status and simple command buttons, and the window.
 */
namespace WvWMenu
{
	public interface IOccupationWindowBuilder
	{
		void CreateWindow();
		OccupationWindow GetWindow();
		void SetCloseButtonCommand();
		void SetFieldInfos();
		void SetForceStatusButtonCommand();
		void SetRescueCommandManager();
		void SetSimpleCommandButtonCommand();
	}
}
