/*
 * Declares UpdateStart with a completion callback and an array of RoomBar entries.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IChangeRoomListAcquisition
	{
		Coroutine UpdateStart( Action dst );
		RoomBar.BarMetaData[] rooms { get; }
	}
}
