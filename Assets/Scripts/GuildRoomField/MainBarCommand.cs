/*
 * Handles a click on a main list bar. It reads the bar's frame situation, passes it to the
 * select-frame manager, and shows one of three right-side windows according to the situation's
 * state. When the state is not 1, 2 or 3, it shows none of them. The select-frame and harvest
 * managers are injected through write-only setters after construction. The three windows are fixed
 * by the constructor.
 */
namespace GuildRoomField
{
	public class MainBarCommand : IBarCommand
	{
		public MainBarCommand(HarvestWindow harvest_window, DetailWindow detail_window, EmptyWindow empty_window)
		{
            m_harvest_window = harvest_window;
            m_detail_window = detail_window;
            m_empty_window = empty_window;
		}

        public ISelectFrameManager select_frame_manager 
        {
            set 
            {
                m_select_frame_manager = value;
            }
        }

        public IHarvestManager harvest_manager
        {
            set
            {
                m_harvest_manager = value;
            }
        }
		public void Execute(BarBase bar)
		{
            var meta_data = (MainBar.BarMetaData)bar.MetaData;

            // Unlike the harvest manager, this manager is never null-checked, so
            // SetFrameSelectManager must be called before any bar is clicked.
            m_select_frame_manager.situation = meta_data.situation;

            bool haw_active = false;
            bool detail_active = false;
            bool empty_active = false;

            int state = meta_data.situation.state;

            if (state == 1)
            {
                empty_active = true;
            }
            else if (state == 2)
            {
                detail_active = true;
                m_detail_window.SetFrameSituation(meta_data.situation);
            }
            else if (state == 3)
            {
                haw_active = true;
                // When a harvest manager exists and the situation has no harvest items yet, the
                // window is filled only when UpdateAcceptItems calls back. The callback ignores
                // its result and passes on the same situation object. Without a manager, or when
                // items are already present, the window is filled at once.
                if (m_harvest_manager != null && meta_data.situation.harvest_items.Count == 0)
                {
                    m_harvest_manager.UpdateAcceptItems((result) =>
                    {
                        m_harvest_window.SetFrameSituation(meta_data.situation);
                    });
                }
                else
                {
                    m_harvest_window.SetFrameSituation(meta_data.situation);
                }
            }

            // Visibility is applied after the branches so each click also hides the windows that
            // were not chosen. For example, state 2 gives false, true, false, and state 0 or 4
            // hides all three. In the harvest case the window is activated here even if its
            // content arrives later through the callback.
            m_harvest_window.gameObject.SetActive(haw_active);
            m_detail_window.gameObject.SetActive(detail_active);
            m_empty_window.gameObject.SetActive(empty_active);
        }

        private HarvestWindow m_harvest_window;
        private DetailWindow m_detail_window;
        private EmptyWindow m_empty_window;
        private ISelectFrameManager m_select_frame_manager;
        private IHarvestManager m_harvest_manager;
	}
}
