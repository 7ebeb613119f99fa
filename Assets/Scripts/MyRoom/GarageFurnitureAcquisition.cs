/*
 * Builds the furniture bar list from the items stored in the garage, replacing the previous array
 * once the server responds and then calling the callback.
 */
namespace MyRoom
{
	public class GarageFurnitureAcquisition : IFurnitureListAcquisition
	{
		private GuildRoom.FurnitureBar.BarMetaData[] m_furnitures = new GuildRoom.FurnitureBar.BarMetaData[] { };

		public GuildRoom.FurnitureBar.BarMetaData[] furnitures
		{
			get
			{
				return m_furnitures;
			}
		}

		public UnityEngine.Coroutine UpdaetStart(System.Action dst)
		{
			ConnectCounter.GetInstance().PlusCount();

			return CommonApi.GetMyRoomGarage(response =>
			{
				ConnectCounter.GetInstance().MinusCount();
				var count = response.BagItems.Length;
				// A new array replaces the old one rather than being filled in place, so an empty
				// garage gives an empty array.
				m_furnitures = new GuildRoom.FurnitureBar.BarMetaData[count];
				for(int i = 0;i < count;++ i)
				{
					var bag_item = response.BagItems[i];
					var bar = new GuildRoom.FurnitureBar.BarMetaData();
					m_furnitures[i] = bar;
					bar.furniture = new GuildRoom.Furniture();
					bar.furniture.id = bag_item.itemNo;
					bar.furniture.uid = bag_item.itemUniqueNo;
					bar.is_arranged = false;
				}
				dst();
			});
		}
	}
}
