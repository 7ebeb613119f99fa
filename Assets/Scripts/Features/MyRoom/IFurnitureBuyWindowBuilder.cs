/*
 * Declares CreateWindow, GetWindow and setters for a FurnitureBuyWindow's back command, buy
 * manager, preview factory, money, products and warehouse stack.
 */
namespace MyRoom
{
	public interface IFurnitureBuyWindowBuilder
	{
		void CreateWindow();
		FurnitureBuyWindow GetWindow();
		void SetBackButtonCommand();
		void SetFurnitureBuyManager();
		void SetFurnitureStatusPreviewInfoFactory();
		void SetPossessionG();
		void SetProducts();
		void SetWarehouseStack();
	}
}
