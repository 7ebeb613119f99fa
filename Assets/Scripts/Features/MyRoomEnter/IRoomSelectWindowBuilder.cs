/*
 * Declares CreateWindow, GetWindow and setters for a RoomSelectWindow's back command, room enter
 * manager and room list.
 */
namespace MyRoomEnter
{
	public interface IRoomSelectWindowBuilder
	{
		void CreateWindow();
		MyRoomEnter.RoomSelectWindow GetWindow();
		void SetBackButtonCommand();
		void SetRoomEnterManager();
		void SetRoomListAcquisition();
	}
}
