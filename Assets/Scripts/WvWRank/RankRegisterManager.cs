/*
 * Holds a rank value set by callers and sends it to the server for registration, passing the
 * server result on to the callback.
 */
using UnityEngine;

namespace WvWRank
{
	public class RankRegisterManager : IRankRegisterManager
	{
		private int m_rank;

		public int rank
		{
			get
			{
				return m_rank;
			}
			set
			{
				m_rank = value;
			}
		}

		public Coroutine RegisterRankStart(System.Action<ServerApiResult> dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.WvWRegisterRank(delegate(ServerApiResult result)
			{
				ConnectCounter.GetInstance().MinusCount();
				dst(result);
			}, m_rank);
		}
	}
}
