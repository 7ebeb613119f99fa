
/*
 * Builds the room-select window with the factory's enter manager and room-list source. Its back
 * button reopens the menu window through the factory, and the menu's go-other-room button builds
 * this window again.
 */
namespace MyRoomEnter
{
	public class RoomSelectWindowBuilder : IRoomSelectWindowBuilder
	{
		public RoomSelectWindowBuilder(UIFactory factory)
		{
			m_factory = factory;
		}
		
		public void CreateWindow()
		{
			m_window = MyRoomEnter.RoomSelectWindow.Create();
		}
		
		public void SetRoomEnterManager()
		{
			m_window.SetRoomEnterManager(m_factory.operations.room_enter_manager);
		}
		
		public void SetRoomListAcquisition()
		{
			m_window.SetRoomListAcquisition(m_factory.operations.enter_room_list_acquisition);
		}
		
		public void SetBackButtonCommand()
		{
			// A new menu window is created on each back press through the factory, not an earlier
			// menu window reopened.
			m_window.SetBackButtonCommand(()=>
			{
				m_factory.CreateMenuWindow();
			});
		}
		
		public MyRoomEnter.RoomSelectWindow GetWindow()
		{
			return m_window;
		}
		
		private RoomSelectWindow m_window;
		
		private UIFactory m_factory;
	}
}
