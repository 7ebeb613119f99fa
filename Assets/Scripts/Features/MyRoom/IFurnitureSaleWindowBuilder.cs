/*
 * Declares CreateWindow, GetWindow and setters for a FurnitureSaleWindow's back command, preview
 * factory, furnitures, money and sale manager.
 */
namespace MyRoom
{
	public interface IFurnitureSaleWindowBuilder
	{
		void CreateWindow();
		FurnitureSaleWindow GetWindow();
		void SetBackButtonCommand();
		void SetFurnitureStatusPreviewInfoFactory();
		void SetFurnitures();
		void SetPossessionMoney();
		void SetSaleManager();
	}
}
