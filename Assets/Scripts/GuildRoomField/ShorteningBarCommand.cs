/*
 * Handles a click on a shortening bar. It copies the bar's item ids, uids and amounts into the
 * shared select manager, picks a window number from the stock and lock state, asks the factory for
 * that window and destroys the current window object. The window numbers default to 4 for buy, 3
 * for use and 8 for locked, and can be replaced through the setters.
 */
using UnityEngine;

namespace GuildRoomField
{
    public class ShorteningBarCommand : IBarCommand
    {
        private GameObject m_window_object;
        private IWindowFactory m_factory;
        private ISelectShorteningItemManager m_select_shortening_item_manager;
        private int m_item_buy_window = 4;
        private int m_item_use_window = 3;
        private int m_item_lock_window = 8;

        public GameObject window_object { set { m_window_object = value; } }
        public IWindowFactory factory { set { m_factory = value; } }
        public ISelectShorteningItemManager select_shortening_item_manager { set { m_select_shortening_item_manager = value; } }
        public int item_buy_window { set { m_item_buy_window = value; } }
        public int item_use_window { set { m_item_use_window = value; } }
        public int item_lock_window { set { m_item_lock_window = value; } }

        public void Execute(BarBase bar)
        {
            var meta_data = (ShorteningBar.BarMetaData)bar.MetaData;

            m_select_shortening_item_manager.item_id = meta_data.item_id;
            m_select_shortening_item_manager.uid_bag = meta_data.uid_bag;
            m_select_shortening_item_manager.uid_garage = meta_data.uid_garage;
            m_select_shortening_item_manager.amount_bag = meta_data.amount_bag;
            m_select_shortening_item_manager.amount_garage = meta_data.amount_garage;

            // With no stock in either place the buy window is chosen, e.g. bag 0 and garage 0
            // gives 4 by default; with stock, a locked item gives 8 and an unlocked one gives 3.
            var window_num = default(int);
            {
                if (meta_data.amount > 0)
                {
                    if (meta_data.locked)
                    {
                        window_num = m_item_lock_window;
                    }
                    else
                    {
                        window_num = m_item_use_window;
                    }
                }
                else
                {
                    window_num = m_item_buy_window;
                }
            }
            
            // The select manager is updated even when no window object is set, but only then is a
            // new window created; factory must be assigned whenever window_object is.
            if (m_window_object != null)
            {
                m_factory.CreateWindow(window_num);

                GameObject.DestroyImmediate(m_window_object);
            }
        }
    }
}
