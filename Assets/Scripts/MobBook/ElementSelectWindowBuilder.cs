/*
 * Builds the element selection window from the factory's element_list_acquisition. Pressing an
 * element bar hides the window and opens a mob list filtered by that bar's element type. Back
 * hides the window and returns to the menu.
 */
namespace MobBook
{
	public class ElementSelectWindowBuilder : IElementSelectWindowBuilder 
	{
		private ElementSelectWindow m_window;
		private UIFactory m_factory;
		
		public ElementSelectWindowBuilder( UIFactory factory )
		{
			m_factory = factory;
		}

		public void CreateWindow()
		{
			m_window = ElementSelectWindow.Create();
		}

		public void SetElementBarCommand()
		{
			m_window.SetElementBarCommand( ( ElementBar.BarMetaData meta_data ) =>
			{
				if( m_window != null ) 
				{ 
					// The window is hidden, not deleted, unlike the mob list windows.
					m_window.Hide();
				}

				m_factory.CreateElementFilterMobListWindow( meta_data.element_type );
			});
		}

		public void SetBackButtonCommand()
		{
			m_window.SetBackButtonCommand(() =>
			{
				if( m_window != null ) 
				{ 
					m_window.Hide(); 
				}

				m_factory.CreateMenuWindow();
			});
		}

		public void SetElements()
		{
			var acquisition = m_factory.operations.element_list_acquisition;

			m_window.SetElements( acquisition.elements );
		}

		public ElementSelectWindow GetWindow()
		{
			return m_window;
		}
	}
}
