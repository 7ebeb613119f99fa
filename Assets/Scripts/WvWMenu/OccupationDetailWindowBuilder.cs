/*
 * Builds a detail window for one map field. The field metadata and rescue-command manager are
 * fixed at construction, and each setter passes one of them to the window. CreateWindow must come
 * first. The close button only deletes the window and does not call into any factory.
 */
namespace WvWMenu
{
    public class OccupationDetailWindowBuilder : IOccupationDetailWindowBuilder
    {
        private MapIcon.MetaData m_field_info;

        private IRescueCommandManager m_rescue_command_manager;

        private OccupationDetailWindow m_window;

        public OccupationDetailWindowBuilder(MapIcon.MetaData field_info, IRescueCommandManager rescue_command_manager)
        {
            m_field_info = field_info;
            m_rescue_command_manager = rescue_command_manager;
        }

        public void CreateWindow()
        {
            m_window = OccupationDetailWindow.Create();
        }

        public void SetRescueCommandManager()
        {
            m_window.SetRescueCommandManager(m_rescue_command_manager);
        }

        public void SetFieldInfo()
        {
            m_window.SetFieldInfo(m_field_info);
        }

        public void SetCloseButtonCommand()
        {
            m_window.SetCloseButtonCommand(delegate
            {
                // Guards against the window already having been destroyed before the button
                // callback runs.
                if (m_window != null)
                {
                    m_window.Delete();
                }
            });
        }

        public OccupationDetailWindow GetWindow()
        {
            return m_window;
        }
    }
}
