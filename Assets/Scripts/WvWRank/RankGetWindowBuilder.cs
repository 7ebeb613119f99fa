/*
 * Builds a RankGetWindow step by step, handing it the operations held by the UI factory.
 * CreateWindow must run first, because every other step calls into the stored window.
 */
namespace WvWRank
{
	public class RankGetWindowBuilder : IRankGetWindowBuilder
	{
		UIFactory m_factory;
		public RankGetWindowBuilder(UIFactory factory)
		{
			m_factory = factory;
		}

		RankGetWindow m_window;
		public void CreateWindow()
		{
			m_window = RankGetWindow.Create();
		}

		public void SetRankRegisterManager()
		{
			m_window.SetRankRegisterManager(m_factory.operations.rank_register_manager);
		}

		public void SetRanks()
		{
			m_window.SetRanks(m_factory.operations.rank_list_acquisition);
		}

		public void SetMyRankInfo()
		{
			m_window.SetMyRankInfo(m_factory.operations.my_rank_info_acquisition);
		}

		public void SetCrystal()
		{
			m_window.SetCrystal(m_factory.operations.crystal_acquisition);
		}

		public void SetCloseButtonCommand()
		{
			// Closing deletes the window if it still exists, then reports completion to the
			// factory in either case.
			m_window.SetCloseButtonCommand(() => { 
				if(m_window != null)
				{
					m_window.Delete();
				}
				m_factory.finished(); 
			});
		}

		public void SetHelpBookElement()
		{
			m_window.SetHelpBookElement(UiWindowNameEnum.RankList);
		}

		/// <summary>
		/// Returns null until CreateWindow has run.
		/// </summary>
		public RankGetWindow GetWindow()
		{
			return m_window;
		}
	} 
}
