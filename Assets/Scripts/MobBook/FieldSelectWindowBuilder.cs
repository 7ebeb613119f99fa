/*
 * Builds the field selection window, listing fields from the factory's field_list_acquisition.
 * Choosing a field bar hides the window and opens a mob list filtered by the bar's id. Back hides
 * the window and returns to the menu.
 */
namespace MobBook
{
	public class FieldSelectWindowBuilder : IFieldSelectWindowBuilder 
	{
		private FieldSelectWindow m_window;
		private UIFactory m_factory;
		
		public FieldSelectWindowBuilder( UIFactory factory )
		{
			m_factory = factory;
		}

		public void CreateWindow()
		{
			m_window = FieldSelectWindow.Create();
		}

		public void SetFieldBarCommand()
		{
			m_window.SetFieldBarCommand( ( FieldBar.BarMetaData meta_data ) =>
			{
				if( m_window != null )      
				{ 
					m_window.Hide(); 
				}

				// Only the id is passed on, and the new list builder looks up the title itself.
				m_factory.CreateFieldFilterMobListWindow( meta_data.id );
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

		public void SetFields()
		{
			var acquisition = m_factory.operations.field_list_acquisition;
			
			m_window.SetFields( acquisition.fields );
		}

		public FieldSelectWindow GetWindow()
		{
			return m_window;
		}
	}
}
