/*
 * Builder of the simple command window: creation, commands, the close, force status and occupation
 * buttons, and the window.
 */
namespace WvWMenu
{
	public interface ISimpleCommandWindowBuilder
	{
		void CreateWindow();
		SimpleCommandWindow GetWindow();
		void SetCloseButtonCommand();
		void SetCommands();
		void SetForceStatusButtonCommand();
		void SetOccupationButtonCommand();
	}
}
