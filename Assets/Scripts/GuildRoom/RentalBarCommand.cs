/*
 * When a rental bar is executed, passes the bar's facility to the detail UI and its id to the
 * rental manager; a null target is skipped.
 */
using UnityEngine;

namespace GuildRoom
{
    public class RentalBarCommand : IBarCommand
    {
        private FacilityDetailUI m_facility_detail;  // 施設詳細UI.
        private IRentalManager m_rental_manager;     // 賃貸マネージャー.

        public RentalBarCommand(FacilityDetailUI facility_detail, IRentalManager rental_manager)
        {
            m_facility_detail = facility_detail;
            m_rental_manager = rental_manager;
        }
        public void Execute(BarBase bar)
        {
            // The bar's MetaData must be a RentalBar.BarMetaData, or the cast throws.
            var meta_data = (RentalBar.BarMetaData)bar.MetaData;

            if (m_facility_detail != null)
            {
                m_facility_detail.SetFacilityInfo(meta_data.facility_info);
            }
            if (m_rental_manager != null)
            {
                m_rental_manager.id = meta_data.facility_info.id;
            }
        }
    }
}
