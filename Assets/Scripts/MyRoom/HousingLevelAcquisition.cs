/*
 * Fetches the player's housing level from the room base info; the level starts at 1.
 */
namespace MyRoom
{
	public class HousingLevelAcquisition : ILevelAcquisition
	{
		private int m_level = 1;

		public int level
		{
			get
			{
				return m_level;
			}
		}

		public UnityEngine.Coroutine UpdateStart(System.Action dst)
		{
			ConnectCounter.GetInstance().PlusCount();

			return CommonApi.GetMyRoomBaseInfo(
				(result, info) =>
				{
					ConnectCounter.GetInstance().MinusCount();
					// Stored whatever the result value is, whenever info is returned.
					if (info != null)
					{
						m_level = info.HousingLevel;
					}
					// The callback runs even when info is null, and then the previous level is
					// kept.
					dst();
				},
				PlayerController.inst.fieldPlayer.playerNo
			);
		}
	}
}
