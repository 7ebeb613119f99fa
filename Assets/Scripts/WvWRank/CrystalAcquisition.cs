/*
 * Reports crystal as the possession money held by an acquisition object it creates itself, and
 * UpdateStart returns that object's refresh coroutine unchanged.
 */
using UnityEngine;

namespace WvWRank
{
	public class CrystalAcquisition : ICrystalAcquisition
	{
		private MyRoom.IPossessionMoneyAcquisition m_money_acquisition = new MyRoom.PossessionMoneyAcquisition();

		public int crystal
		{
			get
			{
				return m_money_acquisition.possession_money;
			}
		}

		public Coroutine UpdateStart(System.Action dst)
		{
			return m_money_acquisition.UpdateStart(dst);
		}
	}
}
