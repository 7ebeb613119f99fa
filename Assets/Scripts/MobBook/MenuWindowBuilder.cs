/*
 * Builds the mob book's top menu, with buttons for field, race and element browsing plus a close
 * button. Each button deletes the menu before acting, so the factory builds a fresh menu when one
 * is needed again.
 */
namespace MobBook
{
	public class MenuWindowBuilder : IMenuWindowBuilder
	{
		private MenuWindow m_window;
		private UIFactory m_factory;
		
		public MenuWindowBuilder( UIFactory factory )
		{
			m_factory = factory;
		}

		public void CreateWindow()
		{
			m_window = MenuWindow.Create();
		}
		
		public void SetFieldButtonCommand()
		{
			m_window.SetFieldButtonCommand(() =>
			{
				if( m_window != null )			{ m_window.Delete(); }

				m_factory.CreateFieldSelectWindow();
			});
		}

		public void SetRaceButtonCommand()
		{
			m_window.SetRaceButtonCommand(() =>
			{
				if( m_window != null )			{ m_window.Delete(); }

				m_factory.CreateRaceSelectWindow();
			});
		}

		public void SetElementButtonCommand()
		{
			m_window.SetElementButtonCommand(() =>
			{
				if( m_window != null )        { m_window.Delete(); }

				m_factory.CreateElementSelectWindow();
			});
		}
		
		public void SetCloseButtonCommand()
		{
			m_window.SetCloseButtonCommand(() =>
			{
				if ( m_window != null )        		{ m_window.Delete(); }

				// Close opens no further window; it hands control back through the factory's
				// finished delegate.
				m_factory.finished.Invoke();
			});
		}

		public MenuWindow GetWindow()
		{
			return m_window;
		}
	}
}
