/*
 * Declares UpdateStart with a completion callback, and the rooms as MyRoom permission bar entries.
 */
using System;
using UnityEngine;

namespace MyRoomEnter
{
	public interface IEnterRoomListAcquisition
	{
		Coroutine UpdateStart( System.Action dst );
		MyRoom.PermissionBar.BarMetaData[] rooms { get; }
	}
}
