/*
 * Declares EnterRoom, which reports a ServerApiResult, and a settable character_id.
 */
using System;
using UnityEngine;

namespace MyRoomEnter
{
	public interface IRoomEnterManager
	{
		Coroutine EnterRoom( System.Action<ServerApiResult> dst );
		int character_id { get; set; }
	}
}
