/*
 * Click handler for a rental frame row. Execute reads the row's FacilityRentalFrameBar metadata
 * and records the selected facility and frame index in both managers. It then picks a window
 * number from the frame's state, destroys the current window and asks the factory for the new one.
 * Set must have supplied the managers, window and factory before Execute runs.
 */
using UnityEngine;

namespace GuildRoom
{
    public class FacilityRentalFrameBarCommand : ButtonCommandComponent
    {
        IWindowFactory m_window_factory;
        GameObject m_window_object;
        ISelectFacilityManager m_select_facility_manager;
        IRentalManager m_rental_manager;
        public IRentalManager rental_manager;

        public IWindowFactory window_factory { set { m_window_factory = value; } }
        public GameObject window_object { set { m_window_object = value; } }
        public ISelectFacilityManager select_facility_manager { set { m_select_facility_manager = value; } }

        public void Set(GameObject window_object, IWindowFactory factory, ISelectFacilityManager select_facility_manager, IRentalManager rental_manager)
        {
            m_window_object = window_object;
            m_window_factory = factory;
            m_select_facility_manager = select_facility_manager;
            m_rental_manager = rental_manager;
        }

        public override void Execute()
        {
            FacilityRentalFrameBar bar = gameObject.GetComponent<FacilityRentalFrameBar>();
            // Expects the bar on this same object with its MetaData already assigned.
            FacilityRentalFrameBar.BarMetaData data = (FacilityRentalFrameBar.BarMetaData)bar.MetaData;

            m_select_facility_manager.select_facility = data.rental_info.facility;
            m_select_facility_manager.frame_index = data.rental_info.frame_index;
            m_rental_manager.id = data.rental_info.facility.id;
            m_rental_manager.frame_index = data.rental_info.frame_index;

            // Checks run in order and the first match wins: closed gives 14, permanent or more
            // than a day left gives 1, not empty gives 2, otherwise 8; a closed frame gets 14
            // whatever its other flags.
            int no = 0;

            if (!data.rental_info.is_open)
            {
                no = 14;
            }
            else if (data.rental_info.is_permanent_open || data.rental_info.is_rest_time_more_one_day)
            {
                no = 1;
            }
            else if (!data.rental_info.is_empty)
            {
                no = 2;
            }
            else
            {
                no = 8;
            }

            // The current window is removed at once, before the factory builds the next one.
            DestroyImmediate(m_window_object);
            m_window_factory.CreateWindow(no);
        }                                
    }
}
