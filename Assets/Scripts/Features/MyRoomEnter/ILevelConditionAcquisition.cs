/*
 * Declares UpdateStart with a completion callback, a read-only is_rein_carnation_ok flag, and a
 * read-only level.
 */
using System;
using UnityEngine;

namespace MyRoomEnter
{
	public interface ILevelConditionAcquisition
	{
		Coroutine UpdateStart( System.Action dst );
		bool is_rein_carnation_ok { get; }
		int level { get; }
	}
}
