/*
 * Shows a seed shop panel: a scrolling bar list of seeds on one side and the chosen seed's name,
 * description, cost and growth time on the other. Awake creates a SelectSeedSet holding the four
 * detail labels and gives it to the bar list's SeedBuyBarCommand, so the command and the window
 * share the same selected-seed state. A caller fills the list with SetSeeds and the gold line with
 * SetPossessionG, then reads select_seed after the callback fires. The close and buy buttons, and
 * the back key, end the window through OnChildClick, which calls the callback once and destroys
 * the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace GuildRoomField
{
    public class SeedBuyWindow : UiPanelControl
    {
        public static readonly string kResourcePath = Module.gwo<string>(4240317087u);
        
        [SerializeField] private UILabel m_left_title_label;
        [SerializeField] private UILabel m_close_button_label;
        [SerializeField] private UILabel m_right_title_label;
        [SerializeField] private UILabel m_item_name_label;
        [SerializeField] private UILabel m_description_label;
        [SerializeField] private UILabel m_cost_label;
        [SerializeField] private UILabel m_cost_value_label;
        [SerializeField] private UILabel m_possession_g_label;
        [SerializeField] private UILabel m_possession_g_value_label;
        [SerializeField] private UILabel m_time_label;
        [SerializeField] private UILabel m_time_value_label;
        [SerializeField] private UILabel m_buy_button_label;
        [SerializeField] private BarListManager m_bar_list;
        [SerializeField] private GameObject m_scroll_collider;

        /// <summary>
        /// Shared with the bar command; it remembers the last seed passed to SetSeedInfo and is the
        /// source of select_seed.
        /// </summary>
        private SelectSeedSet m_select_seed_set;
        /// <summary>
        /// Cleared after its first call in OnChildClick, so one window reports at most one result.
        /// </summary>
        private System.Action<bool> m_callback;
        private UIFocusableComponent m_focus;

        public string left_title_text { set { m_left_title_label.text = value; } }
        public string right_title_text { set { m_right_title_label.text = value; } }
        public System.Action<bool> callback { set { m_callback = value; } }
        /// <summary>
        /// Reads 0, the int default, until some seed has been selected through SetSeedInfo.
        /// </summary>
        public int select_seed { get { return m_select_seed_set.select_seed_id; } }

        protected override void Awake()
        {
            base.Awake();

            // Built in Awake so the bar command already exists when SetSeeds clicks the default
            // bar, even if that happens before Start.
            m_select_seed_set = new SelectSeedSet(
                m_item_name_label,
                m_description_label,
                m_cost_value_label,
                m_time_value_label
            );

            m_bar_list.bar_command = new SeedBuyBarCommand(m_select_seed_set);
        }

        void Start()
        {
            // OnChildClick identifies the buttons by this parent object, so the component that
            // routes clicks to this panel goes on the parent, not on the label.
            m_close_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

            m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.const_000);
            m_cost_label.text = StringTable.GetStringTable(StringTable.TableData.guildbuy_s_0012);
            m_possession_g_label.text = StringTable.GetStringTable(StringTable.TableData.guildbuy_s_0051);
            m_time_label.text = StringTable.GetStringTable(StringTable.TableData.guildbuy_s_0053);

            {
                m_buy_button_label.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
                m_buy_button_label.text = StringTable.GetStringTable(StringTable.TableData.guildbuy_s_0054);
            }

            // Called here and again in SetSeeds, because the focus list depends on which bar
            // objects currently exist.
            UpdateFocus();
        }

        public void SetPossessionG(int value)
        {
            // Uses the same trimmed guildbuy_s_0052 format as the seed cost, so owned gold and
            // price display alike.
            m_possession_g_value_label.text = 
                string.Format(StringTable.TrimDoubleQuotes(StringTable.GetStringTable(StringTable.TableData.guildbuy_s_0052)), value);
        }

        public void SetSeeds(int[] seed_ids, int default_select_seed)
        {
            var metas = new SeedBuyBar.BarMetaData[seed_ids.Length];

            // Builds one meta entry per id, index for index, so bar i matches seed_ids[i]; an
            // empty array leaves the list empty and clicks nothing.
            for (int i = metas.Length - 1; i >= 0; i--)
            {
                metas[i] = new SeedBuyBar.BarMetaData()
                {
                    seed_id = seed_ids[i]
                };
            }
            
            m_bar_list.meta_datas = metas;

            // FindIndex gives the first match or -1; with seed_ids {10, 20, 30} and default 20 the
            // index is 1 and bar 1 is clicked. If the default is absent, no bar is clicked and the
            // detail labels keep their previous text.
            int index = Array.FindIndex(seed_ids, seed => { return seed == default_select_seed; });

            if (index >= 0)
            {
                m_bar_list.BarClick(index);
            }

            UpdateFocus();
        }

        public override void OnChildClick(GameObject component)
        {
            // Clicks on any other child are ignored.
            if (component == m_close_button_label.transform.parent.gameObject
                || component == m_buy_button_label.transform.parent.gameObject)
            {
                if (m_callback != null)
                {
                    // Passes true only for the buy button and false for close, which is also what
                    // the back key sends.
                    m_callback(component == m_buy_button_label.transform.parent.gameObject);
                }

                // Destroy only takes effect at the end of the frame, so clearing the callback
                // stops a second click in the same frame from reporting again.
                m_callback = null;

                Destroy(gameObject);
            }
        }

        public override void OnBackKey()
        {
            OnChildClick(m_close_button_label.transform.parent.gameObject);
        }

        /// <summary>
        /// Focus order is the bars, then close, the scroll collider and buy; the old focus object
        /// is destroyed first so only one focus component drives this panel.
        /// </summary>
        private void UpdateFocus()
        {
            var list = new List<GameObject>();

            list.AddRange(m_bar_list.GetFocusObjects());
            list.Add(m_close_button_label.transform.parent.gameObject);
            list.Add(m_scroll_collider);
            list.Add(m_buy_button_label.transform.parent.gameObject);

            if (m_focus != null)
            {
                GameObject.Destroy(m_focus.gameObject);
            }

            m_focus = UIFocusableComponent.CreateAndSetFocus(
                list.ToArray(),
                UIFocusableComponent.OperationMode.Touch,
                gameObject
            );
        }

        public class SelectSeedSet : ISelectSeedSet
        {
            private UILabel m_item_name_label;
            private UILabel m_description_label;
            private UILabel m_cost_value_label;
            private UILabel m_time_value_label;
            private int m_select_seed_id;

            public SelectSeedSet(UILabel item_name_label,
                UILabel description_label,
                UILabel cost_value_label,
                UILabel time_value_label)
            {
                m_item_name_label = item_name_label;
                m_description_label = description_label;
                m_cost_value_label = cost_value_label;
                m_time_value_label = time_value_label;
            }

            public int select_seed_id { get { return m_select_seed_id; } }

            public void SetSeedInfo(int seed_id)
            {
                // The id is stored before the lookup, so select_seed reports the requested seed
                // even when no data is found and the labels keep their old text.
                m_select_seed_id = seed_id;
                var sd = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(seed_id);
                if (sd != null)
                {
                    m_item_name_label.text = sd.name;
                    m_description_label.text = sd.description;
                    m_cost_value_label.text =
                        string.Format(StringTable.TrimDoubleQuotes(StringTable.GetStringTable(StringTable.TableData.guildbuy_s_0052)), sd.cost);

                    // Kind 2 seeds show a range from the lottery data's short and long times,
                    // otherwise a single harvest time. The cast to int truncates, so 90.5 minutes
                    // shows as 90.
                    if (sd.kind == 2)
                    {
                        TimeSpan short_time = default(TimeSpan);
                        TimeSpan long_time = default(TimeSpan);
                        GlobalResources.GLOBAL_RESOURCES.guildRoomSeedLotteryData
                        .GetFishTime(sd.lottery_id_field_fish, ref short_time, ref long_time);
                        m_time_value_label.text = 
                            string.Format(StringTable.GetStringTable((StringTable.TableData.guildbuy_s_0055)), (int)short_time.TotalMinutes, (int)long_time.TotalMinutes);
                    }
                    else
                    {
                        m_time_value_label.text =
                            string.Format(StringTable.GetStringTable((StringTable.TableData.guildbuy_s_0056)), (int)sd.harvest_time.TotalMinutes);
                    }
                    
                }
            }
        }
    }   
}
