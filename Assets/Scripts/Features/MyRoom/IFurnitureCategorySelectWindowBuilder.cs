/*
 * Declares CreateWindow, GetWindow and setters for a FurnitureCategorySelectWindow's categories
 * and its OK and cancel commands.
 */
namespace MyRoom
{
	public interface IFurnitureCategorySelectWindowBuilder
	{
		void CreateWindow();
		FurnitureCategorySelectWindow GetWindow();
		void SetCancelButtonCommand();
		void SetFurnitureCategories();
		void SetOKButtonCommand();
	}
}
