/*
 * Enters the guardian room facility for the selected frame. Once the entry call answers, it
 * records the current channel field as the last one entered and requests entry into the returned
 * room's map.
 */
using UnityEngine;

namespace GuildRoom {
	/// <summary>
	/// ガーディアン迷宮移動
	/// </summary>
	public class GoGuardianRoomManager : IGoFacilityManager {
		private ISelectFacilityManager m_select_facility;

		public GoGuardianRoomManager(ISelectFacilityManager select_facility) {
			m_select_facility = select_facility;
		}

		/// <summary>
		/// 施設に移動
		/// </summary>
		public void GoFacility() {
			ConnectCounter.GetInstance().PlusCount();

			CommonApi.GuildRoomFacilityEntry((result, room_uid, facility_infos, section_info) => {
				ConnectCounter.GetInstance().MinusCount();

				// ここで移動パケットを所得
				NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;
				CommonApi.PvpEnterMap(room_uid);
			}, m_select_facility.frame_index);
		}
	}
}
