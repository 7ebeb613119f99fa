/*
 * Builds the force-status window one step at a time for a UIFactory, and wires its navigation.
 * CreateWindow must run first, because every other step dereferences m_window. SetForcePoint
 * starts an asynchronous update and fills daily and total points for red, blue and green when it
 * completes. Each navigation button deletes this window and then asks the factory for the next
 * one. The close button instead tells the factory the menu is finished. GetWindow returns the
 * built window.
 */
using UnityEngine;

namespace WvWMenu
{
    public class ForceStatusWindowBuilder : IForceStatusWindowBuilder
    {
        private UIFactory m_factory;

        private ForceStatusWindow m_window;

        public ForceStatusWindowBuilder(UIFactory factory)
        {
            m_factory = factory;
        }

        public void CreateWindow()
        {
            m_window = ForceStatusWindow.Create();
        }

        public void SetForcePoint()
        {
            IForceInfoAcquisition force_info = m_factory.operations.force_info_acquisition;
            // m_window is read when the callback fires, not when it is set up. If the window was
            // deleted while the update was running, the null check skips the writes.
            force_info.UpdateStart(delegate
            {
                if (!(m_window == null))
                {
                    // Both setters take their arguments in the same red, blue, green order.
                    m_window.SetDailyForcePoint(force_info.daily_red_point, force_info.daily_blue_point, force_info.daily_green_point);
                    m_window.SetTotalForcePoint(force_info.total_red_point, force_info.total_blue_point, force_info.total_green_point);
                }
            });
        }

        public void SetOccupationButtonCommand()
        {
            m_window.SetOccupationButtonCommand(delegate
            {
                // The window is removed before the factory builds the next one, so two menu
                // windows never coexist from this path.
                if (m_window != null)
                {
                    m_window.Delete();
                }
                m_factory.CreateOccupationWindow();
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

        public void SetRecentLogButtonCommand()
        {
            m_window.SetRecentLogButtonCommand(delegate
            {
                if (m_window != null)
                {
                    m_window.Delete();
                }
                m_factory.CreateRacentLogWindow();
            });
        }

        public void SetRankInfoButtonCommand()
        {
            m_window.SetRankInfoButtonCommand(delegate
            {
                if (m_window != null)
                {
                    m_window.Delete();
                }
                m_factory.CreateRankInfoWindow();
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
                // Unlike the other buttons, closing opens no further window and hands control back
                // to the factory.
                m_factory.finished();
            });
        }

        public ForceStatusWindow GetWindow()
        {
            return m_window;
        }
    }
}
