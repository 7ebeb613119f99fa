/*
 * Builds a mob list window limited to one element. Its title uses the same localized template as
 * the element bar, and its mobs come from the factory's shared element-filter acquisition.
 * CreateWindow must run before the other setters, since each one dereferences m_window.
 */
namespace MobBook
{
	public class ElementFilterMobListWindowBuilder : IMobListWindowBuilder 
	{
		private MobListWindow m_window;
		private UIFactory m_factory;
		private ElementType m_element_type;

		public ElementFilterMobListWindowBuilder( UIFactory factory, ElementType element_type )
		{
			m_factory      = factory;
			m_element_type = element_type;
		}

		public void CreateWindow()
		{
			m_window = MobListWindow.Create();
		}

		public void SetLeftTitleText()
		{
			var element_type_text = StringTable.GetStringTable(StringTable.TableData.STATUS_001);
			
			var element_name = CommonUtil.GetElementTypeName( m_element_type, false );

			var text = string.Format(element_type_text, element_name );

			m_window.SetLeftTitleText( text );
		}

		public void SetMobs()
		{
			var acquisition = m_factory.operations.filtering_element_mob_list_acquisition;

			// The filter is applied before mobs is read, so the window gets whatever this call
			// leaves in mobs.
			acquisition.FilteringElement( m_element_type );

			m_window.SetMobs( acquisition.mobs );
		}

		public void SetBackButtonCommand()
		{
			m_window.SetBackButtonCommand(() =>
			{
				if( m_window != null )
				{
					// Back deletes the list window rather than hiding it, then has the factory
					// rebuild element selection.
					m_window.Delete();
				}

				m_factory.CreateElementSelectWindow();
			});
		}


		public MobListWindow GetWindow()
		{
			return m_window;
		}
	}
}
