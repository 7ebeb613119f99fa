/*
 * Window where the player picks how many time-shortening items to use, showing how many they own
 * and how the finish time would change. SetShorteningItem works out how many items would bring the
 * finish time down to now, and uses that as the counter's maximum and starting value. Each counter
 * change runs CounterCallback, which recomputes the shortened finish time and rechecks the use
 * button. finish_time must be set before SetShorteningItem, and SetPossessionAmount supplies the
 * owned count that the button check compares against.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GuildRoomField
{
    public class ShorteningItemWindow : UiPanelControl
    {
        public static readonly string kResourcePath = "UI/Prefabs/Onsen/ShorteningItemWindow";

        [SerializeField]
        private UILabel m_title_label;
        [SerializeField]
        private UILabel m_message_label;
        [SerializeField]
        private UILabel m_possession_label;
        [SerializeField]
        private UILabel m_possession_value_label;
        [SerializeField]
        private UILabel m_use_label;
        [SerializeField]
        private UILabel m_use_value_label;
        [SerializeField]
        private UILabel m_befor_bar_name_label;
        [SerializeField]
        private UILabel m_befor_bar_time_label;
        [SerializeField]
        private UILabel m_arrow_label;
        [SerializeField]
        private UILabel m_after_bar_name_label;
        [SerializeField]
        private UILabel m_after_bar_time_label;
        [SerializeField]
        private UILabel m_use_button_label;
        [SerializeField]
        private UILabel m_cancel_button_label;
        [SerializeField]
        private CountUpDown m_counter;

        private Action<bool> m_callback;
        private DateTime m_finish_time;
        private DateTime m_shortening_finish_time;
        /// <summary>
        /// Time removed by one item, taken from the item's generalValue1 in minutes.
        /// </summary>
        private TimeSpan m_shortening_value;
        private int m_possession_amount;
        private UIFocusableComponent m_focus;

        public string bar_name_text { set { m_befor_bar_name_label.text = m_after_bar_name_label.text = value; } }
        public Action<bool> callback { set { m_callback = value; } }
        public DateTime finish_time { set { m_finish_time = value; } }
        /// <summary>
        /// Read by the caller after the use callback to learn the chosen count.
        /// </summary>
        public int use_amount { get { return m_counter.now_value; } }

        protected override void Awake()
        {
            base.Awake();

            m_title_label.text = StringTable.GetStringTable(StringTable.TableData.OUSE_087);
            m_possession_label.text = StringTable.GetStringTable(StringTable.TableData.SHORTENING_ITEM_WINDOW_001);
            m_use_label.text = StringTable.GetStringTable(StringTable.TableData.SHORTENING_ITEM_WINDOW_002);
            m_arrow_label.text = StringTable.GetStringTable(StringTable.TableData.SHORTENING_ITEM_WINDOW_003);

            m_use_button_label.text = StringTable.GetStringTable(StringTable.TableData.SHORTENING_ITEM_USE_WINDOW_002);
            m_cancel_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL_WINDOW_000);

            // Hooked in Awake so that counter changes made during setup already reach
            // CounterCallback.
            m_counter.call_back = CounterCallback;
        }

        public void SetShorteningItem(int item_no)
        {
            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(item_no);
            if (item == null)
                return;

            m_message_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SHORTENING_ITEM_WINDOW_000), item.jpName);
            // Built as hours, minutes, seconds, so generalValue1 counts minutes.
            m_shortening_value = new System.TimeSpan(0, item.generalValue1, 0);

            m_shortening_finish_time = m_finish_time;

            // If 999 steps never reach the present, max stays at 1.
            int max = 1;
            // Counts the items needed to reach now; for example, 50 minutes left and 20 per item
            // gives 30, then 10, then -10, so max is 3.
            for (int len = 1; len <= 999; len++)
            {
                m_shortening_finish_time -= m_shortening_value;
                if (m_shortening_finish_time <= DateTime.Now)
                {
                    max = len;
                    break;
                }
            }

            // The loop leaves m_shortening_finish_time at the finish time minus max items, which
            // matches the counter's starting value.
            m_counter.max = max;
            m_counter.now_value = max;
        }

        public void SetPossessionAmount(int amount)
        {
            m_possession_value_label.text = amount.ToString();
            m_possession_amount = amount;

            // Owned count may change whether the chosen amount is affordable.
            CheckUseButton();
        }

        void Start()
        {
            UpdateFocus();
        }

        void Update()
        {
            // Runs every frame, so after expiry it disables the button again even if
            // CheckUseButton has just enabled it.
            System.TimeSpan time = m_finish_time - System.DateTime.Now;
            if (time.TotalSeconds <= 0)
            {
                time = new System.TimeSpan(0, 0, 0);
                m_use_button_label.color = Color.gray;
                m_use_button_label.transform.parent.GetComponent<UIButton>().isEnabled = false;
            }

            m_befor_bar_time_label.text = CommonApi.GetRestTimeText(time);

            time = m_shortening_finish_time - System.DateTime.Now;
            // Clamped because using more items than needed can push the shortened time into the
            // past.
            if (time.TotalSeconds < 0)
                time = new System.TimeSpan(0, 0, 0);

            m_after_bar_time_label.text = CommonApi.GetRestTimeText(time);
        }

        public override void OnChildClick(GameObject component)
        {
            if (component == m_cancel_button_label.transform.parent.gameObject)
            {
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
            OnChildClick(m_cancel_button_label.transform.parent.gameObject);
        }

        private void UpdateFocus()
        {
            List<GameObject> focus_objects = new List<GameObject>(new GameObject[]
            {
                m_use_button_label.transform.parent.gameObject,
                m_cancel_button_label.transform.parent.gameObject
            });

            // Counter controls join the focus list after the use and cancel buttons.
            focus_objects.AddRange(m_counter.GetFocusObjects());

            if (m_focus != null)
                Destroy(m_focus.gameObject);

            m_focus = UIFocusableComponent.CreateAndSetFocus(focus_objects.ToArray(), UIFocusableComponent.OperationMode.SHIFTED, gameObject);
        }

        private void CounterCallback(int now)
        {
            m_use_value_label.text = now.ToString();
            // Scales one item's ticks by the chosen count; 2 items of 20 minutes take 40 minutes
            // off the finish time.
            m_shortening_finish_time = m_finish_time - new TimeSpan(m_shortening_value.Ticks * now);
            CheckUseButton();
        }

        private void CheckUseButton()
        {
            // The affordability check runs only when either ignore flag is set; otherwise the
            // button state is left unchanged here.
            if (!AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop && !AcShopManager.ignore_ac_shop)
                return;

            // Owning 2 and choosing 3 disables the button, while owning 3 and choosing 3 enables
            // it.
            bool enable = (m_possession_amount >= m_counter.now_value);

            m_use_button_label.transform.parent.GetComponent<UIButton>().isEnabled = enable;
            m_use_button_label.color = enable ? Color.white : Color.gray;
        }
    }
}
