/*
 * Declares CreateWindow, GetWindow and setters for a ModelRoomMenuWindow's model rooms and go
 * manager, and its close, housing, permission and room change commands.
 */
namespace MyRoom
{
	public interface IModelRoomMenuWindowBuilder
	{
		void CreateWindow();
		ModelRoomMenuWindow GetWindow();
		void SetCloseButtonCommand();
		void SetGoModelRoomManager();
		void SetHousingButtonCommand();
		void SetModelRooms();
		void SetPermissionButtonCommand();
		void SetRoomChangeButtonCommand();
	}
}
