/*
 * Declares CreateWindow, GetWindow and setters for a RoomBuyWindow's money, purchase rooms and buy
 * manager, and its cancel, close, housing, model room, permission and room change commands.
 */
namespace MyRoom
{
	public interface IRoomBuyWindowBuilder
	{
		void CreateWindow();
		RoomBuyWindow GetWindow();
		void SetCancelButtonCommand();
		void SetCloseButtonCommand();
		void SetHousingButtonCommand();
		void SetModelRoomButtonCommand();
		void SetPermissionButtonCommand();
		void SetPossessionMoney();
		void SetPurchaseRooms();
		void SetRoomBuyManager();
		void SetRoomChangeButtonCommand();
	}
}
