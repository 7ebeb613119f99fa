/*
 * Asks the server to collect the furniture in the selected frame. The call is not awaited, so dst
 * runs right after the request is issued and Take returns null instead of a coroutine.
 */
using System;
using UnityEngine;


namespace GuildRoom {
	/// <summary>
	/// 家具回収管理
	/// </summary>
	public class FurnitureTakeManager : IFurnitureTakeManager {
		private ISelectProductionSituationManager m_select_frame_manager;

		public FurnitureTakeManager() {
		}

		public ISelectProductionSituationManager select_frame_manager {
			get { return m_select_frame_manager; }
			set { m_select_frame_manager = value; }
		}

		/// <summary>
		/// 家具の回収
		/// </summary>
		/// <returns>The start.</returns>
		/// <param name="dst">Dst.</param>
		public Coroutine Take(Action dst) {
			CommonApi.GuildRoomTakeFurniture(m_select_frame_manager.situation.frame_index);
			dst();
			return null;
		}
	}
}
