/*
 * Runs as a coroutine. It reads the player's current room type, then the list of selectable room
 * types, and builds one bar per type, marking the one that matches the current room as selected,
 * before calling dst.
 */
using System;
using System.Collections;
using UnityEngine;

namespace MyRoom
{
	public class ChangeRoomListAcquisition : IChangeRoomListAcquisition
	{
		private RoomBar.BarMetaData[] m_rooms = new RoomBar.BarMetaData[0];

		public RoomBar.BarMetaData[] rooms { get { return m_rooms; } }

		public Coroutine UpdateStart( Action dst )
		{
			return CommonUtilBase.StartCoroutine( UpdateTask( dst ) );
		}
		public IEnumerator UpdateTask( Action dst )
		{
			// If the base info is null this stays 0, and only a selectable type equal to 0 would
			// be marked selected.
			int selected_room_type = 0;
			object task = CommonApi.GetMyRoomBaseInfo( ( result, info ) =>
			{
				if ( info == null ) return;
				selected_room_type = info.MyRoomType;
			}, PlayerController.inst.fieldPlayer.playerNo );

			// Waiting here ensures selected_room_type is set before the second callback compares
			// against it.
			yield return task;

			ConnectCounter.GetInstance().PlusCount();
			task = CommonApi.GetSelectableMyRoomTypes(( result, room_types ) => {
				// On a null list, m_rooms keeps its previous contents.
				if ( room_types == null ) return;
				int length = room_types.Length;
				m_rooms = new RoomBar.BarMetaData[length];
				for ( int i = 0; i < length; ++i )
				{
					int room_type = room_types[i];
					m_rooms[i] = new RoomBar.BarMetaData( room_type, room_type == selected_room_type );
				}
			} );

			yield return task;

			ConnectCounter.GetInstance().MinusCount();
			dst();
		}
	}
}
