/*
 * Fetches the list of rooms the player may enter from the server. It turns each returned friend
 * entry into bar metadata, then calls the caller's callback once the list is ready.
 */
using UnityEngine;



namespace MyRoomEnter
{
	public class EnterRoomListAcquisition : IEnterRoomListAcquisition
	{
		/// <summary>
		/// Starts as an empty array so rooms is never null before the first fetch completes.
		/// </summary>
		private MyRoom.PermissionBar.BarMetaData[] m_rooms = new MyRoom.PermissionBar.BarMetaData[0];

		public EnterRoomListAcquisition()
		{
		}

		public MyRoom.PermissionBar.BarMetaData[] rooms
		{
			get { return m_rooms; }
		}

		public Coroutine UpdateStart( System.Action dst )
		{
			ConnectCounter.GetInstance().PlusCount();
		
			return CommonApi.GetMyRoomEnableRooms( ( result, friend_infos ) =>
			{
				ConnectCounter.GetInstance().MinusCount();
			
				var length = friend_infos.Length;
				// Replaced as a whole on each response, so a later fetch discards the previous
				// list; an empty response gives an empty array.
				m_rooms = new MyRoom.PermissionBar.BarMetaData[length];
				for ( var i = 0; i < length; i ++ ) {
					m_rooms[i] = new MyRoom.PermissionBar.BarMetaData( friend_infos[i].GetFriendInfo() );
				}

				dst();
			} );
		}
	}
}
