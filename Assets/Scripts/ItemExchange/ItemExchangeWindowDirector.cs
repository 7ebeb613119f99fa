/*
 * Runs an item-exchange window builder in a fixed order: it creates the window first, then sets
 * the sources, title, categories, close command and help link, and returns the result.
 */
namespace ItemExchange
{
    public class ItemExchangeWindowDirector
    {
        public ItemExchangeWindow Create(IItemExchangeWindowBuilder builder)
        {
            builder.CreateWindow();
            builder.SetItemListAcquisition();
            builder.SetItemExchangeManager();
            builder.SetTitleText();
            builder.SetCategories();
            builder.SetCloseButtonCommand();
            builder.SetHelpBookElement();

            return builder.GetWindow();
        }
    }
}
