/*
 * Asks the server to switch the room type to room_id, raising the connection counter for the call
 * and lowering it before forwarding the result.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public class RoomChangeManager : IRoomChangeManager
	{
		private int m_room_id;
		public int room_id
		{
			get{ return m_room_id; }

			set{ m_room_id = value; }
		}

		public Coroutine ChangeStart( Action<ServerApiResult> dst)
		{
			

			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.ChangeMyRoomType(
				( ServerApiResult result)=>{
					ConnectCounter.GetInstance().MinusCount();
					dst( result);
				},
				m_room_id
			);
		}
	}
}
