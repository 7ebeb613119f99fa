/*
 * Fetches the furniture-creation slots and builds one bar per active slot with its finish time.
 * max is set to the total of active and empty slots, then dst is called.
 */
using System;

namespace MyRoom
{
	public class CreatingRecipeListAcquisition : ICreateingRecipeListAcquisition
	{
		private int m_max;
		private FurnitureCreatingBar.BarMetaData[] m_creating_recipes = new FurnitureCreatingBar.BarMetaData[0];

		public int max { get { return m_max; } }
		public FurnitureCreatingBar.BarMetaData[] creating_recipes { get { return m_creating_recipes; } }

		public UnityEngine.Coroutine UpdateStart( System.Action dst )
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.GetMyRoomCreateInfo((response) =>
			{
				ConnectCounter.GetInstance().MinusCount();
				MyRoomCreateSlotInfo[] slot_infos = response.ActiveSlotArray;
				// Finish time is the local clock when the response is handled plus LeftTime. A
				// LeftTime of 90 at 10:00:00 gives 10:01:30.
				DateTime now_time = DateTime.Now;
				int length = slot_infos.Length;
				m_creating_recipes = new FurnitureCreatingBar.BarMetaData[length];
				for (int i = 0; i < length; ++i)
				{
					MyRoomCreateSlotInfo slot_info = slot_infos[i];
					m_creating_recipes[i] = new FurnitureCreatingBar.BarMetaData(slot_info.SlotIndex, slot_info.RecipeId, now_time + TimeSpan.FromSeconds(slot_info.LeftTime));
				}

				// For example, 2 active slots and 1 empty slot give max 3.
				m_max = length + response.EmptySlotIndexArray.Length;

				dst();
			});
		}
	}
}
