/*
 * Picks a move strategy from the selected facility's type and runs it: type 1 goes to the guardian
 * room and type 2 to the farm. A missing facility element counts as type 0, and that or any other
 * type does nothing.
 */
using UnityEngine;

namespace GuildRoom {
	/// <summary>
	/// 施設への移動
	/// </summary>
	public class GoFacilityManager : IGoFacilityManager {
		private ISelectFacilityManager m_select_facility;

		public GoFacilityManager(ISelectFacilityManager select_facility) {
			m_select_facility = select_facility;
		}

		/// <summary>
		/// 施設に移動
		/// </summary>
		public void GoFacility() {
			int type = 0;
			GuildRoomFacilityElement element = m_select_facility.select_facility.facility_element;
			if(element != null) {
				type = element.type;
			}

			IGoFacilityManager manager = null;

			if(type == 1) {
				// ガーディアン迷宮
				manager = new GoGuardianRoomManager(m_select_facility);
			} else if(type == 2) {
				// 畑迷宮
				manager = new GoFarmManager(m_select_facility);
			}

			if(manager != null) {
				manager.GoFacility();
			}
		}
	}
}
