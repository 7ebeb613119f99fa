
/*
 * Builds the simple command window: creates it, hands it the command list and manager from the
 * factory, and wires three buttons that each delete the window before moving on.
 */
namespace WvWMenu
{
	public class SimpleCommandWindowBuilder : ISimpleCommandWindowBuilder
	{
		public SimpleCommandWindowBuilder(UIFactory factory)
		{
			m_factory = factory;
		}
		
		public void CreateWindow()
		{
			m_window = SimpleCommandWindow.Create();
		}

		public void SetCommands()
		{
			m_window.SetCommands(m_factory.operations.simple_command_list_acquisitions,
			                     m_factory.operations.simple_command_manager);
		}

		public void SetForceStatusButtonCommand()
		{
			// Force status and occupation buttons switch to another window of the menu; only close
			// calls the factory's finished callback.
			m_window.SetForceStatusButtonCommand(() =>
			{
				if (m_window != null)
				{
					m_window.Delete();
				}
				m_factory.CreateForceStatusWindow();
			});
		}
		
		public void SetOccupationButtonCommand()
		{
			m_window.SetOccupationButtonCommand(() =>
			{
				if (m_window != null)
				{
					m_window.Delete();
				}
				m_factory.CreateOccupationWindow();
			});
		}
		
		public void SetCloseButtonCommand()
		{
			m_window.SetCloseButtonCommand(() =>
			{
				if (m_window != null)
				{
					m_window.Delete();
				}
				m_factory.finished();
			});
		}

		public SimpleCommandWindow GetWindow()
		{
			return m_window;
		}

		private UIFactory m_factory;
		private SimpleCommandWindow m_window;
	}
}
