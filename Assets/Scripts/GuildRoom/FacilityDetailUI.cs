/*
 * Shows a facility's name, description, rank and experience, and lets the player pick a rental
 * length with a counter while showing the GP cost against the GP held. Every change to the day
 * count goes through CounterCallBack, whether it comes from the counter, from SetFacilityInfo or
 * from SetGP. CounterCallBack refreshes the period and cost labels, then passes the days, the cost
 * and the held GP to the registered callback. SetFacilityInfo sets the per-day cost and the
 * counter range that the cost calculation reads, and SetGP sets the held GP used for the
 * comparison.
 */
using System;
using UnityEngine;


namespace GuildRoom
{
    public class FacilityDetailUI : MonoBehaviour
    {
        [SerializeField] UILabel m_title_label;
        [SerializeField] UILabel m_rank_label;
        [SerializeField] UILabel m_description_label;
        [SerializeField] CountUpDown m_counter;

        [SerializeField] UILabel m_period_label;
        [SerializeField] UILabel m_time_label;

        [SerializeField] UILabel m_need_gp_label;
        [SerializeField] UILabel m_need_gp_value_label;
        [SerializeField] UILabel m_possession_gp_label;
        [SerializeField] UILabel m_possession_gp_value_label;

        /// <summary>
        /// Per-day rental cost copied from the facility element; CommonApi combines it with the day
        /// count to get the total need that is shown.
        /// </summary>
        int m_rental_gp_par_day;
        /// <summary>
        /// GP held, compared with the need to colour the cost label; it stays 0 until SetGP runs,
        /// so any nonzero cost shows red until then.
        /// </summary>
        long m_now_gp;

        /// <summary>
        /// Receives the rental days, GP needed and GP held after each day-count update; when null,
        /// the labels still update but nobody is told.
        /// </summary>
        System.Action<int, int, long> m_call_back;

        public System.Action<int, int, long> call_back { set { m_call_back = value; } }

        void Start()
        {
            m_period_label.text = StringTable.GetStringTable(StringTable.TableData.FACILITYPERIODTEXT);
            m_need_gp_label.text = StringTable.GetStringTable(StringTable.TableData.NEED);
            m_possession_gp_label.text = StringTable.GetStringTable(StringTable.TableData.POSSESSION);

            // Counter steps are routed here so the labels and the listener follow each change.
            m_counter.call_back = CounterCallBack;
        }

        public void SetFacilityInfo(Facility facility_info)
        {
            GuildRoomFacilityElement element = facility_info.facility_element;
            // A facility without an element leaves every label and the counter as they were.
            if (element == null)
            {
                return;
            }

            m_title_label.text = element.name;
            m_description_label.text = element.description;
            m_rental_gp_par_day = element.cost;

            m_counter.min = element.min_rental_day;
            m_counter.max = element.max_rental_day;
            // The counter opens at the minimum rental length, e.g. with min 1 and max 30 it starts
            // at 1 day.
            m_counter.now_value = element.min_rental_day;

            GuildRoomFarmLevelUpElement level_element =
                element.GetLevelUpTableInExp(facility_info.exp);
            // Level stays 0 when the experience matches no level-up row.
            int level = 0;

            if (level_element != null)
            {
                level = level_element.level;
            }

            GuildRoomFarmLevelUpElement next_element =
                element.GetLevelUpTableInLevel(level + 1);
            // Target exp for the rank text: the next level's exp, or at the top level (no next
            // row) the current level's own exp, or 0 when neither row exists.
            int next_exp = 0;

            if (next_element != null)
            {
                next_exp = next_element.exp;
            }
            else if (level_element != null)
            {
                next_exp = level_element.exp;
            }

            m_rank_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.FACILITYRANK),
                    level, facility_info.exp, next_exp);

            // Pushes the starting day count through the same path as a counter step, so the cost
            // label and the listener reflect the new facility.
            CounterCallBack(m_counter.now_value);
        }

        public void SetGP(long gp)
        {
            m_possession_gp_value_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.NUMBERFORMAT), gp);
            m_now_gp = gp;
            // Re-run so the affordability colour and the held GP given to the listener use the new
            // amount.
            CounterCallBack(m_counter.now_value);
        }

        void CounterCallBack(int rentalDay)
        {
            UpdateLabelInfo(rentalDay);

            int need_gp = CommonApi.CalculateGuildFacilityRentalGP(m_rental_gp_par_day, rentalDay);
            if (m_call_back != null)
            {
                m_call_back(rentalDay, need_gp, m_now_gp);
            }
        }

        void UpdateLabelInfo(int rentalDay)
        {
            int need_gp = CommonApi.CalculateGuildFacilityRentalGP(m_rental_gp_par_day, rentalDay);
            m_time_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.FACILITYPERIOD), rentalDay);
            m_need_gp_value_label.text = string.Format(StringTable.GetStringTable(StringTable.TableData.NUMBERFORMAT), need_gp);

            Color color;

            // Red only when the cost is strictly above the held GP; an equal amount counts as
            // affordable, matching the window's need_gp <= now_gp check.
            if (need_gp > m_now_gp)
            {
                color = Color.red;
            }
            else
            {
                color = Color.white;
            }

            m_need_gp_value_label.color = color;
        }

        /// <summary>
        /// Only the counter's objects; the window appends its own buttons after these.
        /// </summary>
        public GameObject[] GetFocusObjects()
        {
            return m_counter.GetFocusObjects();
        }
    }
}
