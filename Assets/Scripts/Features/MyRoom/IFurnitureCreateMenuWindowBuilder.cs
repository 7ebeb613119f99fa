/*
 * Declares CreateWindow, GetWindow and eight setters for a FurnitureCreateMenuWindow. They cover
 * the close, gold create, material create and list commands, the accept manager, the housing
 * level, the production situation and the warehouse stack.
 */
namespace MyRoom
{
	public interface IFurnitureCreateMenuWindowBuilder
	{
		void CreateWindow();
		FurnitureCreateMenuWindow GetWindow();
		void SetCloseButtonCommand();
		void SetCreateFurnitureAcceptManager();
		void SetFurnitureCreateButton_Gold_Command();
		void SetFurnitureCreateButton_Material_Command();
		void SetFurnitureListButtonCommand();
		void SetHousingLevel();
		void SetProductionSituation();
		void SetWarehouseStack();
	}
}
