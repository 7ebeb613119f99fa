/*
 * Builds a StatusPreviewWindow for one item number, with given OK and close button texts.
 * CreateWindow must be called before the setters, because each of them writes into the stored
 * window. Both buttons report to one callback, true for OK and false for close, and then delete
 * the window.
 */
using System;

namespace ItemExchange
{
    public class StatusPreviewWindowBuilder : IStatusPreviewWindowBuilder
    {
        private StatusPreviewWindow m_window;
        private Action<bool> m_command;
        private int m_item_no;
        private string m_ok_button_text;
        private string m_close_button_text;

        /// <summary>
        /// The texts and item number are only stored here and reach the window when the matching
        /// Set method runs.
        /// </summary>
        public StatusPreviewWindowBuilder(Action<bool> command, int item_no, string ok_button_text, string close_button_text)
        {
            m_command = command;
            m_item_no = item_no;
            m_ok_button_text = ok_button_text;
            m_close_button_text = close_button_text;
        }

        public void CreateWindow()
        {
            m_window = StatusPreviewWindow.Create();
        }

        public void SetOKButtonText()
        {
            m_window.SetOKButtonText(m_ok_button_text);
        }

        public void SetCloseButtonText()
        {
            m_window.SetCloseButtonText(m_close_button_text);
        }

        public void SetItem()
        {
            m_window.Initialize(m_item_no);
        }

        public void SetOKButtonCommand()
        {
            // m_command is called before Delete, so if the callback throws, the window is not
            // deleted.
            m_window.SetOKButtonCommand(() =>
            {
                m_command(true);
                if (m_window != null) m_window.Delete();
                return;
            });
        }

        public void SetCloseButtonCommand()
        {
            m_window.SetCloseButtonCommand(() =>
            {
                m_command(false);
                if (m_window != null) m_window.Delete();
                return;
            });
        }

        public StatusPreviewWindow GetWindow()
        {
            return m_window;
        }
    }
}
