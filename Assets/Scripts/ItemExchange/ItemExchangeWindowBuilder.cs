/*
 * Builds an ItemExchangeWindow step by step from the operations held by a UIFactory. CreateWindow
 * must run first, because every other step writes into the window it stores, and GetWindow hands
 * that window back. The close command deletes the window and then invokes the factory's finished
 * callback.
 */
namespace ItemExchange
{
    public class ItemExchangeWindowBuilder : IItemExchangeWindowBuilder
    {
        private ItemExchangeWindow m_window;
        private UIFactory m_factory;

        public ItemExchangeWindowBuilder(UIFactory factory)
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = ItemExchangeWindow.Create();
        }

        public void SetItemListAcquisition()
        {
            m_window.SetItemListAcquisition(m_factory.operations.item_list_acquisition);
        }

        public void SetItemExchangeManager()
        {
            m_window.SetItemExchangeManager(m_factory.operations.item_exchange_manager);
        }

        public void SetTitleText()
        {
            m_window.SetTitleText(m_factory.operations.category_list_acquisiton.title_text);
        }

        public void SetCategories()
        {
            m_window.SetCategories(m_factory.operations.category_list_acquisiton.categories);
        }

        public void SetCloseButtonCommand()
        {
            // The null check only guards the Delete call, so finished runs whether or not a window
            // is stored.
            m_window.SetCloseButtonCommand(() =>
            {
                if (m_window != null) m_window.Delete();
                m_factory.finished.Invoke();
            });
        }

        public void SetHelpBookElement()
        {	// ヘルプブック紐づけ
			m_window.SetHelpBookElement();
		}

        public ItemExchangeWindow GetWindow()
        {
            return m_window;
        }
    }
}
