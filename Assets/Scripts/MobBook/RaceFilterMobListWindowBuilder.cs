/*
 * Builds a mob list window for one race id. The title comes from the global monster race data and
 * the mobs from the factory's race-filter acquisition. Back deletes the window and reopens race
 * selection.
 */
namespace MobBook
{
	public class RaceFilterMobListWindowBuilder : IMobListWindowBuilder
	{
		private MobListWindow m_window;
		private UIFactory m_factory;
		private byte m_race_id;

		public RaceFilterMobListWindowBuilder( UIFactory factory, byte race_id )
		{
			m_factory  = factory;
			m_race_id = race_id;
		}

		public void CreateWindow()
		{
			m_window = MobListWindow.Create();
		}
		
		public void SetLeftTitleText()
		{
			var global_resources = GlobalResources.GLOBAL_RESOURCES;
			var race_data        = global_resources.monsterRaceData;
			var race             = race_data.find( m_race_id );

			// A race id missing from monsterRaceData leaves the title unset, and the mobs are
			// still set.
			if( race != null )
			{
				m_window.SetLeftTitleText( race.name );
			}
		}

		public void SetMobs()
		{
			var acquisition = m_factory.operations.filtering_race_mob_list_acquisition;

			acquisition.FilteringRace( m_race_id );
			
			m_window.SetMobs( acquisition.mobs );
		}

		public void SetBackButtonCommand()
		{
			m_window.SetBackButtonCommand(() =>
			{
				if( m_window != null )
				{
					m_window.Delete();
				}
				
				m_factory.CreateRaceSelectWindow();
			});
		}


		public MobListWindow GetWindow()
		{
			return m_window;
		}
	}
}
