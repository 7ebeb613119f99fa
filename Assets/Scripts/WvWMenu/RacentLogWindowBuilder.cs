/*
 * Builds the recent log window: creates it, starts a log update that fills it on completion, and
 * makes close delete it and call the factory's finished callback.
 */
using UnityEngine;

namespace WvWMenu
{
	public class RacentLogWindowBuilder : IRacentLogWindowBuilder
	{
		public RacentLogWindowBuilder(UIFactory factory)
		{
			m_factory = factory;
		}

		public void CreateWindow()
		{
			m_window = RacentLogWindow.Create();
		}

		public void SetLogs()
		{
			IRacentLogListAcquisition log_list = m_factory.operations.racent_log_list_acquisition;
			log_list.UpdateStart(() =>
			{
				// The update finishes later, so the window may already be deleted by close; then
				// the logs are dropped.
				if (m_window == null)
				{
					return;
				}
				m_window.SetLogs(log_list.logs);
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

		public RacentLogWindow GetWindow()
		{
			return m_window;
		}

		private UIFactory m_factory;
		private RacentLogWindow m_window;
	}
}
