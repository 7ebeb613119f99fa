/*
 * Declares UpdateStart with a completion callback and an array of ModelRoomBar entries.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IModelRoomListAcquisition
	{
		UnityEngine.Coroutine UpdateStart(System.Action dst);
		ModelRoomBar.BarMetaData[] model_rooms { get; }
	}
}
