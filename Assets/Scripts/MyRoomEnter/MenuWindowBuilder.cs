
/*
 * Concrete builder that MenuWindowDirector drives to assemble the menu window. CreateWindow must
 * run first, because every setter dereferences m_window. The go-other-room and close buttons
 * delegate to the UIFactory.
 */
namespace MyRoomEnter
{
	public class MenuWindowBuilder : IMenuWindowBuilder
	{
		public MenuWindowBuilder(UIFactory factory)
		{
			m_factory = factory;
		}
		
		public void CreateWindow()
		{
			m_window = MyRoomEnter.MenuWindow.Create();
		}

		public void SetRoomEnterManager()
		{
			m_window.SetRoomEnterManager(m_factory.operations.room_enter_manager);
		}

		public void SetGoOtherRoomButtonCommand()
		{
			// The lambda defers the factory call until the button is pressed, so the room-select
			// window is built only on click.
			m_window.SetGoOtherRoomButtonCommand(()=>
			{
				m_factory.CreateRoomSelectWindow();
			});
		}

		public void SetCloseButtonCommand()
		{
			m_window.SetCloseButtonCommand(m_factory.finished);
		}

		public void SetHelpBookElement()
		{
			m_window.SetHelpBookElement();
		}
		
		public MyRoomEnter.MenuWindow GetWindow()
		{
			return m_window;
		}
		
		private MenuWindow m_window;
		
		private UIFactory m_factory;
	}
}
