/*
 * A simple command list: Initialize, a name, a chat type, a dialog message and the command bars.
 */
namespace WvWMenu
{
	public interface ISimpleCommandListAcquisition
	{
		void Initialize();
		string name { get; }
		int chat_type { get; }
		string dialog_message { get; }
		SimpleCommandBar.BarMetaData[] commands { get; }
	}
}
