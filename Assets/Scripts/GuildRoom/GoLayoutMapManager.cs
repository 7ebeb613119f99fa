/*
 * Switches to the map named by the "editor_map_id" constant and reports Success at once, without
 * waiting on the change.
 */
using System;
using UnityEngine;

namespace GuildRoom {
	/// <summary>
	/// レイアウトモード移動
	/// </summary>
	public class GoLayoutMapManager : IGoLayoutMapManager {
		public GoLayoutMapManager() {
		}

		/// <summary>
		/// レイアウトモードへ移動
		/// </summary>
		/// <param name="dst">Destination.</param>
		public void GoLayoutMap(Action<ServerApiResult> dst) {
			CommonApi.MapChangeInConstElement("editor_map_id", 0);

			dst(ServerApiResult.Success);
		}
	}
}
