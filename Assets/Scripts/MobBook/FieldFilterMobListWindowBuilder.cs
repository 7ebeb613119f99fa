/*
 * Builds a mob list window for one field id. The title comes from the global field data record and
 * the mobs from the factory's field-filter acquisition. Back deletes the window and reopens field
 * selection.
 */
namespace MobBook
{
	public class FieldFilterMobListWindowBuilder : IMobListWindowBuilder
	{
		private MobListWindow m_window;
		private UIFactory m_factory;
		private int m_field_id;

		public FieldFilterMobListWindowBuilder( UIFactory factory, int field_id )
		{
			m_factory  = factory;
			m_field_id = field_id;
		}
		
		public void CreateWindow()
		{
			m_window = MobListWindow.Create();
		}

		public void SetLeftTitleText()
		{
			var global_resources = GlobalResources.GLOBAL_RESOURCES;
			var field_data       = global_resources.fieldData;
			var field_element    = field_data.find( m_field_id );

			// An id with no field record leaves the title unset instead of throwing, and the
			// window still receives its mobs.
			if( field_element != null )
			{
				m_window.SetLeftTitleText( field_element.field_jname );
			}
		}
		
		public void SetMobs()
		{
			var acquisition = m_factory.operations.filtering_field_mob_list_acquisition;
			
			acquisition.FilteringField( m_field_id );

			m_window.SetMobs( acquisition.mobs );
		}
		
		public void SetBackButtonCommand()
		{
			m_window.SetBackButtonCommand( () =>
			{
				if( m_window != null )
				{
					m_window.Delete();
				}
				
				m_factory.CreateFieldSelectWindow();
			});
		}


		public MobListWindow GetWindow()
		{
			return m_window;
		}
	}
}
