/*
 * Declares CreateWindow, GetWindow and setters for a RecipeSelectWindow's recipes, money, create
 * manager and preview factory, and its close, deliver and shop return commands.
 */
namespace MyRoom
{
	public interface IRecipeSelectWindowBuilder
	{
		void CreateWindow();
		RecipeSelectWindow GetWindow();
		void SetCloseButtonCommand();
		void SetDeliverButtonCommand();
		void SetFurnitureCreateManager();
		void SetFurnitureStatusPreviewInfoFactory();
		void SetPossessionG();
		void SetRecipes();
		void SetShopReturnCommand();
	}
}
