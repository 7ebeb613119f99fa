/*
 * Builds a furniture list window through a builder in a fixed order, setting the preview factory
 * before the furnitures and the back action, then returns the window.
 */
namespace MyRoom
{
	public class FurnitureListWindowDirector
	{
		public FurnitureListWindow Create(IFurnitureListWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetFurnitureStatusPreviewInfoFactory();
			builder.SetFurnitures();
			builder.SetBackButtonCommand();
			return builder.GetWindow();
		}
	}
}
