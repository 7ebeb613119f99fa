/*
 * Records the player's current level at once, then asks the server for reincarnation history.
 * Reincarnation counts as satisfied when at least one history entry comes back, after which the
 * caller's callback runs.
 */
using UnityEngine;

namespace MyRoomEnter
{
	public class LevelConditionAcquisition : MyRoom.ILevelAcquisition, ILevelConditionAcquisition
	{
		private int m_level;

		private bool m_is_rein_carnation_ok;

		public LevelConditionAcquisition()
		{
		}

		public int level {
			get { return m_level; }
		}

		public bool is_rein_carnation_ok {
			get { return m_is_rein_carnation_ok; }
		}

		public Coroutine UpdateStart( System.Action dst )
		{
			// Read synchronously, so level is valid as soon as UpdateStart returns, while
			// is_rein_carnation_ok keeps its default false until the callback runs.
			m_level = PlayerController.inst.playerStatus.level;

			ConnectCounter.GetInstance().PlusCount();

			return CommonApi.ReincarnationHistoryStart( (response) =>
			{
				ConnectCounter.GetInstance().MinusCount();

				m_is_rein_carnation_ok = ( response.infoS.Length >= 1 );
				dst();
			} );
		}
	}
}
