/*
 * Holds the operations and finish callback that the rank window builder receives through this
 * factory, and builds the window through a director.
 */
namespace WvWRank
{
	public class UIFactory
	{
		private Operations m_operations;
		private System.Action m_finished;

		public Operations operations
		{
			get
			{
				return m_operations;
			}
			set
			{
				m_operations = value;
			}
		}

		public System.Action finished
		{
			get
			{
				return m_finished;
			}
			set
			{
				m_finished = value;
			}
		}

		public UIFactory(System.Action finished)
		{
			m_finished = finished;
		}

		/// <summary>
		/// operations stays null unless it is assigned before this call, as UIClient does.
		/// </summary>
		public RankGetWindow CreateRankGetWindow()
		{
			RankGetWindowDirector director = new RankGetWindowDirector();
			return director.Create(new RankGetWindowBuilder(this));
		}
	}
}
