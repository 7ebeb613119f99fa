/*
 * List window that shows the time left on a harvest and a scrolling list of bars for ways to
 * shorten it. Awake creates one ShorteningBarCommand and shares it with the scroll panel, and the
 * setters for factory, item manager and window ids write into that command, so they only work once
 * Awake has run. Clicks are dispatched to whatever ButtonCommandComponent is on the clicked
 * object, and the focus list is rebuilt whenever the bars change.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GuildRoomField
{
    public class ShorteningWindow : UiPanelControl
    {
        public static readonly string kResourcePath = "UI/Prefabs/Onsen/ShorteningWindow";

        [SerializeField]
        private UILabel m_title_label;
        [SerializeField]
        private UILabel m_harvest_label;
        [SerializeField]
        private UILabel m_time_label;
        [SerializeField]
        private UILabel m_message_label;
        [SerializeField]
        private UILabel m_cancel_button_label;
        [SerializeField]
        private BarListManager m_scroll_panel;

        /// <summary>
        /// Shared by every bar in the scroll panel, so values set here apply to all of them.
        /// </summary>
        private ShorteningBarCommand m_bar_command;
        private DateTime m_finish_time;
        private UIFocusableComponent m_focus;

        public DateTime finish_time { set { m_finish_time = value; } }
        public string harvest_text { set { m_harvest_label.text = value; } }
        /// <summary>
        /// These three setters forward to m_bar_command and must run after Awake has created it.
        /// </summary>
        public int item_buy_window { set { m_bar_command.item_buy_window = value; } }
        public int item_use_window { set { m_bar_command.item_use_window = value; } }
        public int item_lock_window { set { m_bar_command.item_lock_window = value; } }

        protected override void Awake()
        {
            base.Awake();

            // Cancel button gets its window-change component here; its factory arrives later
            // through SetWindowFactory.
            m_cancel_button_label.transform.parent.gameObject.AddComponent<ChangeWindowComponent>().Set(gameObject, 0);

            m_bar_command = new ShorteningBarCommand();
            m_bar_command.window_object = gameObject;
            m_scroll_panel.bar_command = m_bar_command;
        }

        public void SetWindowFactory(IWindowFactory factory)
        {
            m_bar_command.factory = factory;
            // Cancel button's component looks up the factory on the object, so it must have been
            // added in Awake first.
            m_cancel_button_label.transform.parent.gameObject.GetComponent<ChangeWindowComponent>().window_factory = factory;
        }

        public void SetSelectShorteningItemManager(ISelectShorteningItemManager select_shortening_item_manager)
        {
            m_bar_command.select_shortening_item_manager = select_shortening_item_manager;
        }

        public void SetItems(ShorteningBar.BarMetaData[] items)
        {
            m_scroll_panel.meta_datas = items;
            // New bars bring new focus targets, so focus is rebuilt.
            UpdateFocus();
        }

        void Start()
        {
            // Links the cancel button back to this panel for click handling.
            m_cancel_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.OUSE_087);
            m_message_label.text = StringTable.GetStringTable(StringTable.TableData.OUSE_088);
            m_cancel_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL_WINDOW_000);

            UpdateFocus();
        }

        void Update()
        {
            System.TimeSpan time = m_finish_time - System.DateTime.Now;

            // Clamped at zero once the harvest time has passed; this window disables nothing.
            if (time.TotalSeconds < 0)
                time = new System.TimeSpan(0, 0, 0);

            m_time_label.text = CommonApi.GetRestTimeText(time);
        }

        public override void OnChildClick(GameObject component)
        {
            ButtonCommandComponent btn = component.GetComponent<ButtonCommandComponent>();
            // Clicks on objects without a ButtonCommandComponent are ignored.
            if (btn != null)
                btn.Execute();
        }

        public override void OnBackKey()
        {
            // Back key runs the same command component that the cancel button uses.
            m_cancel_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
        }

        private void UpdateFocus()
        {
            // Bars come first in the focus order, followed by cancel last.
            List<GameObject> focus_objects = new List<GameObject>(m_scroll_panel.GetFocusObjects());
            focus_objects.Add(m_cancel_button_label.transform.parent.gameObject);

            if (m_focus != null)
                DestroyImmediate(m_focus.gameObject);

            m_focus = UIFocusableComponent.CreateAndSetFocus(focus_objects.ToArray(), UIFocusableComponent.OperationMode.SHIFTED, gameObject);
        }
    }
}
