/*
 * Declares LockStart, which reports a bool, and LockRelease, both coroutines, plus a write-only
 * situation selection.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface ISlotLockManager
	{
		Coroutine LockRelease(Action dst);
		Coroutine LockStart(Action<bool> dst);
		ISelectProductionSituationManager select_frame_manager { set; }
	}
}
