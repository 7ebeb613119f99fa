/*
 * Declares CreateWindow, GetWindow and setters for a FurnitureListWindow's back command, preview
 * factory and furnitures.
 */
namespace MyRoom
{
	public interface IFurnitureListWindowBuilder
	{
		void CreateWindow();
		FurnitureListWindow GetWindow();
		void SetBackButtonCommand();
		void SetFurnitureStatusPreviewInfoFactory();
		void SetFurnitures();
	}
}
