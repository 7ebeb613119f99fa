/*
 * Builder of the recent log window: creation, close button, logs and the window.
 */
namespace WvWMenu
{
	public interface IRacentLogWindowBuilder
	{
		void CreateWindow();
		RacentLogWindow GetWindow();
		void SetCloseButtonCommand();
		void SetLogs();
	}
}
