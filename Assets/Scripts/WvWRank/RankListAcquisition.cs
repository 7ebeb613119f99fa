/*
 * Requests rank info from the server, then replaces the bar list with one entry per non-default
 * rank, flagging only the rank that follows the returned one, and finally calls the callback.
 */
using UnityEngine;

namespace WvWRank
{
	public class RankListAcquisition : IRankListAcquisition
	{
		/// <summary>
		/// Starts as an empty array, so ranks is never null before the first response.
		/// </summary>
		private RankBar.BarMetaData[] m_ranks = new RankBar.BarMetaData[0];

		public RankBar.BarMetaData[] ranks
		{
			get
			{
				return m_ranks;
			}
		}

		public Coroutine UpdateStart(System.Action dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.WvWGetRankInfo(delegate(WvWGetRankInfoResponsePacket response)
			{
				// Balances the PlusCount made before the request.
				ConnectCounter.GetInstance().MinusCount();
				int rankId = GlobalResources.GLOBAL_RESOURCES.wvwRankData.GetNextRank(response.RankId);
				WvWRankElement[] elementsExceptDetault = GlobalResources.GLOBAL_RESOURCES.wvwRankData.GetElementsExceptDetault();
				int rankCount = elementsExceptDetault.Length;
				m_ranks = new RankBar.BarMetaData[rankCount];
				for (int i = 0; i < rankCount; i++)
				{
					WvWRankElement wvWRankElement = elementsExceptDetault[i];
					m_ranks[i] = new RankBar.BarMetaData(wvWRankElement.RankId, wvWRankElement.RankId == rankId);
				}
				dst();
			});
		}
	}
}
