/*
 * Builds a furniture sale window in a fixed order: sale manager and preview factory before the
 * furniture list, then the back action and possession money.
 */
namespace MyRoom
{
	public class FurnitureSaleWindowDirector
	{
		public FurnitureSaleWindow Create(IFurnitureSaleWindowBuilder builder)
		{
			builder.CreateWindow();
			builder.SetSaleManager();
			builder.SetFurnitureStatusPreviewInfoFactory();
			builder.SetFurnitures();
			builder.SetBackButtonCommand();
			builder.SetPossessionMoney();
			return builder.GetWindow();
		}
	}
}
