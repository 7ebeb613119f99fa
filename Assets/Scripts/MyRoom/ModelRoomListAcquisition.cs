/*
 * Lists the model rooms available at the current server time. It asks the server for its time,
 * then filters the model room data held in global resources.
 */
namespace MyRoom
{
	public class ModelRoomListAcquisition : IModelRoomListAcquisition
	{
		private ModelRoomBar.BarMetaData[] m_model_rooms = new ModelRoomBar.BarMetaData[] { };

		public ModelRoomBar.BarMetaData[] model_rooms
		{
			get
			{
				return m_model_rooms;
			}
		}

		public UnityEngine.Coroutine UpdateStart(System.Action dst)
		{
			ConnectCounter.GetInstance().PlusCount();

			return CommonApi.GetServerTime(server_time =>
			{
				ConnectCounter.GetInstance().MinusCount();
				var model_room_elements = GlobalResources.GLOBAL_RESOURCES.myRoomModelRoomData.FindAll(server_time);

				var count = model_room_elements.Length;
				// Each fetch builds a fresh array with one bar per matching entry, keyed by that
				// entry's field number.
				m_model_rooms = new ModelRoomBar.BarMetaData[count];
				for(int i=0;i < count;++ i)
				{
					m_model_rooms[i] = new ModelRoomBar.BarMetaData(model_room_elements[i].field_no);
				}

				dst();
			});
		}
	}
}
