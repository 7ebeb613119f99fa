/*
 * Creates the concrete category, lineup and exchange operations; each call returns a new instance
 * with no shared state.
 */
namespace ItemExchange
{
	public class OperationFactory: IOperationFactory
	{
		public ICategoryListAcquisition CreateCategoryListAcquisition()
		{
			return new CategoryListAcquisition();
		}

		public IItemListAcquisition CreateItemListAcquisition()
		{
			return new ItemListAcquisition();
		}

		public IItemExchangeManager CreateItemExchangeManager()
		{
			return new ItemExchangeManager();
		}
	}
}
