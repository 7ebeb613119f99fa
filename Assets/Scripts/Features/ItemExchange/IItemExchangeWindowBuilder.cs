/*
 * Declares CreateWindow, GetWindow and six setters for an ItemExchangeWindow's title, categories,
 * close command, help, manager and item list.
 */
namespace ItemExchange
{
	public interface IItemExchangeWindowBuilder
	{
		void CreateWindow();
		ItemExchangeWindow GetWindow();
		void SetCategories();
		void SetCloseButtonCommand();
		void SetHelpBookElement();
		void SetItemExchangeManager();
		void SetItemListAcquisition();
		void SetTitleText();
	}
}
