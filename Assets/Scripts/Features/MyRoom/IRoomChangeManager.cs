/*
 * Declares ChangeStart, which reports a ServerApiResult, and a settable room_id.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IRoomChangeManager
	{
		Coroutine ChangeStart( Action<ServerApiResult> dst);
		int room_id { get; set; }
	}
}
