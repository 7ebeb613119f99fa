/*
 * Builder of the occupation detail window: creation, close button, field info, rescue command
 * manager and the window.
 */
namespace WvWMenu
{
	public interface IOccupationDetailWindowBuilder
	{
		void CreateWindow();
		OccupationDetailWindow GetWindow();
		void SetCloseButtonCommand();
		void SetFieldInfo();
		void SetRescueCommandManager();
	}
}
