/*
 * Fetches the player's own rank record from the server, copies its counts and play time into a new
 * MyRankInfo, and exposes it through my_rank_info.
 */
using UnityEngine;

namespace WvWRank
{
	public class MyRankInfoAcquisition : IMyRankInfoAcquisition
	{
		private MyRankInfo m_my_rank_info = new MyRankInfo();

		public MyRankInfo my_rank_info
		{
			get
			{
				return m_my_rank_info;
			}
		}

		public Coroutine UpdateStart(System.Action dst)
		{
			// Raised before the request and lowered first in the callback, so the shared counter
			// tracks this request while it is pending.
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.WvWGetRankInfo(delegate(WvWGetRankInfoResponsePacket response)
			{
				ConnectCounter.GetInstance().MinusCount();
				// A fresh object replaces the old one, so earlier references keep stale data.
				m_my_rank_info = new MyRankInfo();
				m_my_rank_info.rank_id = response.RankId;
				m_my_rank_info.defeat_player_count = response.DefeatPlayerCount;
				m_my_rank_info.destroy_obelisk_count = response.DestroyObeliskCount;
				m_my_rank_info.destroy_core_count = response.DestroyCoreCount;
				// PlayRankTime is in seconds; 3725 gives 1 hour, 2 minutes, 5 seconds.
				int seconds = response.PlayRankTime % 60;
				int minutes = response.PlayRankTime / 60 % 60;
				int hours = response.PlayRankTime / 60 / 60;
				m_my_rank_info.stay_time = new System.TimeSpan(hours, minutes, seconds);
				// Called last, so dst sees fully filled data.
				dst();
			});
		}
	}
}
