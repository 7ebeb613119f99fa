/*
 * Confirmation window for using a single time-shortening item, showing the current countdown
 * beside the countdown that would remain afterwards. The caller sets finish_time before calling
 * SetShorteningItem, because the shortened end time is worked out from m_finish_time at that
 * moment. Update then redraws both countdowns every frame, and OnChildClick reports the player's
 * choice through the callback.
 */
using UnityEngine;
using System;

namespace GuildRoomField
{
    public class ShorteningItemUseWindow : UiPanelControl
    {
        public static readonly string kResourcePath = "UI/Prefabs/Onsen/ShorteningItemUseWindow";

        [SerializeField]
        private UILabel m_title_label;
        [SerializeField]
        private UILabel m_befor_bar_name_label;
        [SerializeField]
        private UILabel m_befor_bar_time_label;
        [SerializeField]
        private UILabel m_message_label1;
        [SerializeField]
        private UILabel m_message_label2;
        [SerializeField]
        private UILabel m_after_bar_name_label;
        [SerializeField]
        private UILabel m_after_bar_time_label;
        [SerializeField]
        private UILabel m_cancel_button_label;
        [SerializeField]
        private UILabel m_use_button_label;

        /// <summary>
        /// Called with false on cancel or true on use, then cleared, so a later cancel click
        /// destroys the window instead of calling it again.
        /// </summary>
        private Action<bool> m_callback;
        private DateTime m_finish_time;
        /// <summary>
        /// Stays at default DateTime if SetShorteningItem is not called or the item is not found,
        /// and then shows as zero remaining.
        /// </summary>
        private DateTime m_shortening_finish_time;
        private UIFocusableComponent m_focus;

        /// <summary>
        /// Before and after bars show the same name; only their times differ.
        /// </summary>
        public string bar_name_text { set { m_befor_bar_name_label.text = m_after_bar_name_label.text = value; } }
        public string use_button_text { set { m_use_button_label.text = value; } }
        public Action<bool> callback { set { m_callback = value; } }
        public DateTime finish_time { set { m_finish_time = value; } }

        public void SetShorteningItem(int item_no)
        {
            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(item_no);
            if (item != null)
            {
                m_message_label1.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SHORTENING_ITEM_USE_WINDOW_000), item.jpName);
                // Subtracts generalValue1 minutes from the finish time; for example, 12:30 minus
                // 20 gives 12:10.
                m_shortening_finish_time = m_finish_time - new System.TimeSpan(0, item.generalValue1, 0);
            }
        }

        void Start()
        {
            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.OUSE_087);
            m_message_label2.text = StringTable.GetStringTable(StringTable.TableData.SHORTENING_ITEM_USE_WINDOW_001);
            m_cancel_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL_WINDOW_000);

            // Runs after the labels are filled, so focus is built on the finished buttons.
            UpdateFocus();
        }

        void Update()
        {
            System.TimeSpan time = m_finish_time - System.DateTime.Now;
            // Once the real finish time has passed, the use button is greyed and disabled; nothing
            // in this class enables it again.
            if (time.TotalSeconds <= 0)
            {
                time = new System.TimeSpan(0, 0, 0);
                m_use_button_label.color = Color.gray;
                m_use_button_label.transform.parent.GetComponent<UIButton>().isEnabled = false;
            }

            m_befor_bar_time_label.text = CommonApi.GetRestTimeText(time);

            time = m_shortening_finish_time - System.DateTime.Now;
            // The shortened time usually hits zero before the real one, so it is clamped
            // separately.
            if(time.TotalSeconds < 0)
                time = new System.TimeSpan(0, 0, 0);

            m_after_bar_time_label.text = CommonApi.GetRestTimeText(time);
        }

        public override void OnChildClick(GameObject component)
        {
            // Buttons are identified by the parent object of their label.
            if (component == m_cancel_button_label.transform.parent.gameObject)
            {
                // With no callback the window closes itself; otherwise closing is left to the
                // callback's owner.
                if (m_callback == null)
                    Destroy(gameObject);
                else
                {
                    m_callback(false);
                    m_callback = null;
                }

                return;
            }

            if (component == m_use_button_label.transform.parent.gameObject)
            {
                // Passes true, since this branch is reached only on the use button.
                m_callback(component == m_use_button_label.transform.parent.gameObject);
                m_callback = null;
                return;
            }
        }

        public override void OnBackKey()
        {
            // Back key acts exactly like the cancel button.
            OnChildClick(m_cancel_button_label.transform.parent.gameObject);
        }

        private void UpdateFocus()
        {
            GameObject[] focus_objects = new GameObject[]
            {
                m_cancel_button_label.transform.parent.gameObject,
                m_use_button_label.transform.parent.gameObject,
            };

            // The old focus object is destroyed first so that only one exists at a time.
            if (m_focus != null)
                Destroy(m_focus.gameObject);

            m_focus = UIFocusableComponent.CreateAndSetFocus(focus_objects, UIFocusableComponent.OperationMode.SHIFTED, gameObject);
        }
    }
}
