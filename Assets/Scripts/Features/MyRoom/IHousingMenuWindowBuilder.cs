/*
 * Declares CreateWindow, GetWindow and nine button command setters for a HousingMenuWindow. They
 * cover change layout, close, furniture buy, create, list and sale, model room, permission and
 * room change.
 */
namespace MyRoom
{
	public interface IHousingMenuWindowBuilder
	{
		void CreateWindow();
		HousingMenuWindow GetWindow();
		void SetChangeLayoutButtonCommand();
		void SetCloseButtonCommand();
		void SetFurnitureBuyButtonCommand();
		void SetFurnitureCreateButtonCommand();
		void SetFurnitureListButtonCommand();
		void SetFurnitureSaleButtonCommand();
		void SetModelRoomButtonCommand();
		void SetPermissionButtonCommand();
		void SetRoomChangeButtonCommand();
	}
}
