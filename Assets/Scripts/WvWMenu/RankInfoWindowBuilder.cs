/*
 * Builds the rank info window by passing rank operation objects from the factory into it;
 * CreateWindow must run first since every other step uses m_window.
 */
using WvWRank;

namespace WvWMenu
{
	public class RankInfoWindowBuilder : IRankGetWindowBuilder
	{
		public RankInfoWindowBuilder(UIFactory factory)
		{
			m_factory = factory;
		}
		
		public void CreateWindow()
		{
			m_window = RankInfoWindow.Create();
		}

		public void SetRankRegisterManager()
		{
			m_window.SetRankRegisterManager(m_factory.wvw_rank_operations.rank_register_manager);
		}

		public void SetRanks()
		{
			m_window.SetRanks(m_factory.wvw_rank_operations.rank_list_acquisition);
		}

		public void SetMyRankInfo()
		{
			m_window.SetMyRankInfo(m_factory.wvw_rank_operations.my_rank_info_acquisition);
		}
		
		public void SetCrystal()
		{
			m_window.SetCrystal(m_factory.wvw_rank_operations.crystal_acquisition);
		}
		
		public void SetCloseButtonCommand()
		{
			// Closing returns to the force status window instead of calling finished, so the rank
			// view acts as a sub-screen of it.
			m_window.SetCloseButtonCommand(() =>
			{
				if (m_window != null)
				{
					m_window.Delete();
				}
				m_factory.CreateForceStatusWindow();
			});
		}
		
		public void SetHelpBookElement()
		{
		}

		public RankGetWindow GetWindow()
		{
			return m_window;
		}

		private UIFactory m_factory;
		private RankGetWindow m_window;
	}
}
