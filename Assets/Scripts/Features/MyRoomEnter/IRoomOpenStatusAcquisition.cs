/*
 * Declares UpdateStart with a completion callback and a settable is_opened flag.
 */
using System;
using UnityEngine;

namespace MyRoomEnter
{
	public interface IRoomOpenStatusAcquisition
	{
		Coroutine UpdateStart(System.Action dst);
		bool is_opened { get; set; }
	}
}
