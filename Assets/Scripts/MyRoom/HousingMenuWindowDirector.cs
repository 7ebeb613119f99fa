/*
 * Builds the housing menu window through a builder: it creates the window, wires each button's
 * command in a fixed order, then returns the finished window.
 */
namespace MyRoom
{
	public class HousingMenuWindowDirector
	{
		public HousingMenuWindow Create(IHousingMenuWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetPermissionButtonCommand();
			builder.SetRoomChangeButtonCommand();
			builder.SetModelRoomButtonCommand();
			builder.SetCloseButtonCommand();
			builder.SetFurnitureListButtonCommand();
			builder.SetFurnitureBuyButtonCommand();
			builder.SetFurnitureCreateButtonCommand();
			builder.SetFurnitureSaleButtonCommand();
			builder.SetChangeLayoutButtonCommand();
			return builder.GetWindow();
		}
	}
}
