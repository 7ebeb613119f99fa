/*
 * Loads guild information from the server and passes the caller a GuildInfo carrying only the
 * guild points, taken from deliveryPoint. The connect counter stays raised until the response
 * arrives.
 */
using System;
using UnityEngine;

namespace GuildRoom {
	/// <summary>
	/// ギルドデータ管理
	/// </summary>
	public class GuildDataManager : IGuildDataManager {
		public GuildDataManager() {
		}

		/// <summary>
		/// ギルド情報を取得
		/// </summary>
		public UnityEngine.Coroutine GetGuildInfo(Action<GuildInfo> dst) {
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.GetGuildInfoStart((guild_info, member_infos) => {
				ConnectCounter.GetInstance().MinusCount();

				GuildInfo info = new GuildInfo();
				info.gp = guild_info.deliveryPoint;
				GuildInfo dst_info = info;
				dst(dst_info);
			}, 0, false);
		}
	}
}
