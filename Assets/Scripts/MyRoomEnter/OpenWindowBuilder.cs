/*
 * Builds the window shown before a room is opened. Money and level are requested with UpdateStart
 * and written into the window only when each callback fires. The buy-dialog OK moves on to the
 * menu window, while cancel and the sample-room button both pass the factory's finished command.
 */
using MyRoom;

namespace MyRoomEnter
{
	public class OpenWindowBuilder : IOpenWindowBuilder
	{
		public OpenWindowBuilder(UIFactory factory)
		{
			m_factory = factory;
		}
		
		public void CreateWindow()
		{
			m_window = MyRoomEnter.OpenWindow.Create();
		}
		
		public void SetRoomBuyManager()
		{
			m_window.SetRoomBuyManager(m_factory.operations.room_buy_manager);
		}
		
		public void SetPossessionMoney()
		{
			var possession_money = m_factory.operations.possession_money_acquisition;

			// If m_window is null when the callback runs, the update is dropped silently.
			possession_money.UpdateStart(()=>
			  {
				  if(m_window == null) {
					  return;
				  }
				  m_window.SetPossessionMoney(possession_money.possession_money);
			  });
		}
		
		public void SetLevel()
		{
			var level_condition = m_factory.operations.level_condition_acquisition;
			level_condition.UpdateStart(()=>
			{
				if(m_window == null) {
					return;
				}
				// Level and the reincarnation flag come from the same acquisition result and are
				// set together.
				m_window.SetLevel(level_condition.level, level_condition.is_rein_carnation_ok);
			});
		}
		
		public void SetRoomBuyDialogOKCommand()
		{
			m_window.SetRoomBuyDialogOKCommand(()=>
			{
				m_factory.CreateMenuWindow();
			});
		}
		
		public void SetCancelButtonCommand()
		{
			m_window.SetCancelButtonCommand(m_factory.finished);
		}
		
		public MyRoomEnter.OpenWindow GetWindow()
		{
			return m_window;
		}

		public void SetSampleRoomButtonState()
		{
			m_window.SetSampleRoomButtonState();
		}

		public void SetSampleRoomButtonCommand()
		{
			// Uses the same finished command as cancel, so both buttons end this flow through one
			// path.
			m_window.SetSampleRoomButtonCommand(m_factory.finished);
		}


		private OpenWindow m_window;
		
		private UIFactory m_factory;
	}
}
