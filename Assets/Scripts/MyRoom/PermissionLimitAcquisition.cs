/*
 * Finds how many friends the player's room may admit by fetching the housing level and mapping it
 * through the level-up table.
 */
namespace MyRoom
{
	public class PermissionLimitAcquisition : IPermissionLimitAcquisition
	{
		private int m_max_friend_count;

		public int max_friend_count
		{
			get
			{
				return m_max_friend_count;
			}
		}

		public UnityEngine.Coroutine UpdateStart(System.Action dst)
		{
			ConnectCounter.GetInstance().PlusCount();

			return CommonApi.GetMyRoomBaseInfo(
				(result, info) =>
				{
					ConnectCounter.GetInstance().MinusCount();
					// When info is null, the previous limit is kept, which is zero before any
					// fetch.
					if (info != null)
					{
						m_max_friend_count = GlobalResources.GLOBAL_RESOURCES.myRoomLevelUpTableData.GetFriendCount(info.HousingLevel);
					}
					dst();
				},
				PlayerController.inst.fieldPlayer.playerNo
			);
		}
	}
}
