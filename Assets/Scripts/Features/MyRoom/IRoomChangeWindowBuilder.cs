/*
 * Declares CreateWindow, GetWindow and setters for a RoomChangeWindow's room, cancel command and
 * two managers.
 */
namespace MyRoom
{
	public interface IRoomChangeWindowBuilder
	{
		void CreateWindow();
		RoomChangeWindow GetWindow();
		void SetCancelButtonCommand();
		void SetRoom();
		void SetRoomChangeManager();
		void SetRoomEnterManager();
	}
}
