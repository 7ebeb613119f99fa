/*
 * Groups the three operations one item exchange session works with; CreateOperations fills all
 * three from a factory and replaces any set before.
 */
namespace ItemExchange
{
	public class Operations
	{
		public ICategoryListAcquisition category_list_acquisiton {
			get;
			set;
		}

		public IItemListAcquisition item_list_acquisition {
			get;
			set;
		}

		public IItemExchangeManager item_exchange_manager {
			get;
			set;
		}

		public void CreateOperations(IOperationFactory factory)
		{
			category_list_acquisiton = factory.CreateCategoryListAcquisition();
			item_list_acquisition = factory.CreateItemListAcquisition();
			item_exchange_manager = factory.CreateItemExchangeManager();
		}
	}
}
