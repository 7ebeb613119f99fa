/*
 * Declares factory methods for the category list, the item exchange manager and the item list
 * interfaces.
 */
namespace ItemExchange
{
	public interface IOperationFactory
	{
		ICategoryListAcquisition CreateCategoryListAcquisition();
		IItemExchangeManager CreateItemExchangeManager();
		IItemListAcquisition CreateItemListAcquisition();
	}
}
