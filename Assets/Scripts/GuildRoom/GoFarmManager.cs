/*
 * Enters the farm facility for the selected frame. After the entry call answers, it creates the
 * farm controller and hands it the room and section data. It then records the current channel
 * field as the last one entered and requests entry into the room's map.
 */
using UnityEngine;

namespace GuildRoom {
	/// <summary>
	/// 畑迷宮移動
	/// </summary>
	public class GoFarmManager : IGoFacilityManager {
		private ISelectFacilityManager m_select_facility;

		public GoFarmManager(ISelectFacilityManager select_facility) {
			m_select_facility = select_facility;
		}

		/// <summary>
		/// 施設に移動
		/// </summary>
		public void GoFacility() {
			ConnectCounter.GetInstance().PlusCount();

			CommonApi.GuildRoomFacilityEntry((result, room_uid, facility_infos, section_info) => {
				ConnectCounter.GetInstance().MinusCount();

				GuildRoomFarmController manager = GuildRoomFarmController.Create();
				manager.SetInfo(m_select_facility.select_facility.id, room_uid, facility_infos, section_info);

				// ここで移動パケットを所得
				NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
				CommonApi.PvpEnterMap(room_uid);
			}, m_select_facility.frame_index);
		}
	}
}
