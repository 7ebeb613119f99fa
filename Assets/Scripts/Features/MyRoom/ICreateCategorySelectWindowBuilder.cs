/*
 * Declares CreateWindow, GetCreateCategoryWindow, and SetCreateKind, which takes a recipe
 * category. It also declares setters for the furniture categories and the OK and cancel commands.
 */
namespace MyRoom
{
	public interface ICreateCategorySelectWindowBuilder
	{
		void CreateWindow();
		CreateCategorySelectWindow GetCreateCategoryWindow();
		void SetCancelButtonCommand();
		void SetCreateKind( MyRoomRecipeCategoryElement.CATEGORY category );
		void SetFurnitureCategories();
		void SetOKButtonCommand();
	}
}
