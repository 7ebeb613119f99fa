/*
 * Tallies the garage capacity and the furniture stored there plus the furniture laid out in the
 * player's room. It runs the two server requests one after the other before calling back.
 */
namespace MyRoom
{
	public class FurnitureWarehouseStackAcquisition : IFurnitureWarehouseStackAcquisition
	{
		private int m_max;

		public int max
		{
			get
			{
				return m_max;
			}
		}

		private int m_furniture_count;

		public int furniture_count
		{
			get
			{
				return m_furniture_count;
			}
		}

		public UnityEngine.Coroutine UpdateStart(System.Action dst)
		{
			return CommonUtilBase.StartCoroutine(UpdateTask(dst));
		}

		public System.Collections.IEnumerator UpdateTask(System.Action dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			yield return CommonApi.GetMyRoomGarage(response => {
				m_max = response.Capaciy;
				m_furniture_count = response.BagItems.Length;
			});
			yield return CommonApi.GetMyRoomLayoutInfos((result, layout_infos) => {
				if(result == ServerApiResult.Ok)
				{
					// Adds to the garage count set by the first request; when the layout request
					// fails, only the stored items are counted.
					m_furniture_count += layout_infos.Length;
				}
			}, PlayerController.inst.fieldPlayer.playerNo);
			ConnectCounter.GetInstance().MinusCount();
			dst();
		}
	}
}
