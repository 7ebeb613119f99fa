/*
 * Declares CreateWindow, GetWindow and setters for a RoomChangeMenuWindow's rooms, and its close,
 * housing, model room, permission, room bar and room buy commands.
 */
namespace MyRoom
{
	public interface IRoomChangeMenuWindowBuilder
	{
		void CreateWindow();
		RoomChangeMenuWindow GetWindow();
		void SetCloseButtonCommand();
		void SetHousingButtonCommand();
		void SetModelRoomButtonCommand();
		void SetPermissionButtonCommand();
		void SetRoomBarCommand();
		void SetRoomBuyButtonCommand();
		void SetRooms();
	}
}
