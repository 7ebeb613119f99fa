/*
 * Declares CreateWindow, GetWindow and setters for an OpenWindow's cancel and sample room
 * commands, sample room state, level, money, buy dialog OK command and buy manager.
 */
using MyRoom;

namespace MyRoomEnter
{
	public interface IOpenWindowBuilder
	{
		void CreateWindow();
		MyRoomEnter.OpenWindow GetWindow();
		void SetCancelButtonCommand();
		void SetLevel();
		void SetPossessionMoney();
		void SetRoomBuyDialogOKCommand();
		void SetRoomBuyManager();
		void SetSampleRoomButtonCommand();
		void SetSampleRoomButtonState();
	}
}
