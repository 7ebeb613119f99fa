/*
 * Declares UpdateStart with a completion callback and a read-only max_friend_count.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IPermissionLimitAcquisition
	{
		UnityEngine.Coroutine UpdateStart(System.Action dst);
		int max_friend_count { get; }
	}
}
