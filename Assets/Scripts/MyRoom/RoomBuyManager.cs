/*
 * Asks the server to open the room set in room_id, keeping the connection counter raised until the
 * result reaches the callback.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public class RoomBuyManager:IRoomBuyManager
	{
		public int m_room_id;

		public int room_id
		{
			get{ return m_room_id; }

			set{ m_room_id = value; }
		}

		public Coroutine BuyStart( Action<ServerApiResult> dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.OpenMyRoom(
				(result)=>{
					ConnectCounter.GetInstance().MinusCount();
					dst( result);
				},
				m_room_id
			);
		}
	}


}
