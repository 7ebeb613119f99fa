/*
 * Builds the race selection window from the factory's race_list_acquisition. Picking a race bar
 * hides the window and opens a mob list filtered by that bar's id. Back hides the window and
 * returns to the menu.
 */
namespace MobBook
{
	public class RaceSelectWindowBuilder : IRaceSelectWindowBuilder
	{
		private RaceSelectWindow m_window;
		private UIFactory m_factory;
		
		public RaceSelectWindowBuilder( UIFactory factory )
		{
			m_factory = factory;
		}

		public void CreateWindow()
		{
			m_window = RaceSelectWindow.Create();
		}

		public void SetRaceBarCommand()
		{
			m_window.SetRaceBarCommand(
				( RaceBar.BarMetaData meta_data ) =>
				{
					// The window is hidden rather than deleted, as in the field and element select
					// builders.
					if( m_window != null )      
					{ 
						m_window.Hide(); 
					}

					m_factory.CreateRaceFilterMobListWindow( meta_data.id );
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

		public void SetRaces()
		{
			var acquisition = m_factory.operations.race_list_acquisition;
			
			m_window.SetRaces( acquisition.races );
		}

		public RaceSelectWindow GetWindow()
		{
			return m_window;
		}
	}
}
