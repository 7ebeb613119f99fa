/*
 * Builds the occupation window for a UIFactory. It takes the rescue-command manager and field-info
 * source from the factory's operations. CreateWindow must precede the other steps, since each
 * dereferences m_window. SetFieldInfos fills the window only after an asynchronous update
 * completes. The force-status and simple-command buttons delete this window and ask the factory
 * for the next one. Close deletes it and signals the factory that the menu is finished.
 */
using UnityEngine;

namespace WvWMenu
{
    public class OccupationWindowBuilder : IOccupationWindowBuilder
    {
        private UIFactory m_factory;

        private OccupationWindow m_window;

        public OccupationWindowBuilder(UIFactory factory)
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = OccupationWindow.Create();
        }

        public void SetRescueCommandManager()
        {
            m_window.SetRescueCommandManager(m_factory.operations.rescue_command_manager);
        }

        public void SetFieldInfos()
        {
            IFieldInfoAcquisition field_info_acquisition = m_factory.operations.field_info_acquisition;
            // The whole acquisition object is handed to the window once the update reports back,
            // rather than individual values.
            field_info_acquisition.UpdateStart(delegate
            {
                m_window.SetFieldInfos(field_info_acquisition);
            });
        }

        public void SetForceStatusButtonCommand()
        {
            m_window.SetForceStatusButtonCommand(delegate
            {
                if (m_window != null)
                {
                    m_window.Delete();
                }
                // This switches back to the force-status window, whose own builder can return here
                // through its occupation button.
                m_factory.CreateForceStatusWindow();
            });
        }

        public void SetSimpleCommandButtonCommand()
        {
            m_window.SetSimpleCommandButtonCommand(delegate
            {
                if (m_window != null)
                {
                    m_window.Delete();
                }
                m_factory.CreateSimpleCommandWindow();
            });
        }

        public void SetCloseButtonCommand()
        {
            m_window.SetCloseButtonCommand(delegate
            {
                if (m_window != null)
                {
                    m_window.Delete();
                }
                m_factory.finished();
            });
        }

        public OccupationWindow GetWindow()
        {
            return m_window;
        }
    }
}
